/*
 * Runs the battle scene's flow: on wake it freezes time, turns on the fighter for the stored level
 * plus one random weather object, and opens an intro dialog chosen by the stored restart count.
 * Each frame it then watches player and enemy health through the UIController, PlayerController
 * and Enemy singletons. It shows game over when the player dies, fades out to scene 1 after a
 * level 2 win, plays a typed ending after a level 3 win, and reloads scene 1 when both sides are
 * down. The isLoad flag makes each of these end sequences start only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameMag : MonoBehaviour
{
    [Header ("UI属性")]
    public GameObject Transition;
    Animator transAni;
    Animator endTransAni;
    public GameObject ControllerHub;
    public Text EndText;
    public GameObject ContinueText;
    public GameObject Continue;
    public Text textEndFa;
    bool isShowControlUI = true;
    [Header ("游戏属性")]
    public GameObject King;
    public GameObject PikeMan;
    public GameObject[] Weather;
    bool isLoad;
    private void Awake() {
        
        // Time stays at zero whenever a dialog is opened below; only the branches with no dialog
        // restore a time scale of 1 here.
        Time.timeScale = 0;
        // Random.Range with ints excludes the upper bound, so n always indexes a valid element of
        // Weather.
        int n=Random.Range(0,Weather.Length);
        if(PlayerPrefs.GetInt("Level")==1){
            
            King.SetActive(true);
            Weather[n].SetActive(true);
            // The restart count picks the dialog: for example, after one restart on level 1 the
            // value is 1 and DialogTwo opens.
            if(PlayerPrefs.GetInt("restart")==0){
                GameObject.Find("UI").transform.Find("DialogOne").gameObject.SetActive(true); 
            }
            else if(PlayerPrefs.GetInt("restart")==1){
                GameObject.Find("UI").transform.Find("DialogTwo").gameObject.SetActive(true); 
            }
            else if(PlayerPrefs.GetInt("restart")==2){
                GameObject.Find("UI").transform.Find("DialogThree").gameObject.SetActive(true); 
            }
            else{
                Time.timeScale = 1; 
            }
            
        }
        else if(PlayerPrefs.GetInt("Level")==2){
            PikeMan.SetActive(true);
            King.SetActive(false);
            Weather[n].SetActive(true);
            if(PlayerPrefs.GetInt("restart")==0){
                GameObject.Find("UI").transform.Find("DialogFour").gameObject.SetActive(true);
            }
            else if(PlayerPrefs.GetInt("restart")==1){
                GameObject.Find("UI").transform.Find("DialogFive").gameObject.SetActive(true); 
            }
            else{
                Time.timeScale = 1; 
            }
        }
        else{
             Time.timeScale = 1;    
        }
        
    }
    private void Update() {
        if(Input.GetKeyDown(KeyCode.Escape)){
            Application.Quit();
        }
        // isShowGameOverbg becomes true once the health bar fill reaches zero, so the game-over
        // panel needs both the empty bar and health at or below zero while the enemy still lives.
        if(UIController.Singleton.isShowGameOverbg && PlayerController.singleton.currentPlayerHealth<=0&&Enemy.Singleton.currentEnemyHealth>0){
            UIController.Singleton.GameStop();
            // The flag keeps GameObject.Find from running again after the hub is deactivated,
            // since Find does not return inactive objects.
            if(isShowControlUI){
                GameObject.Find("ControllerHub").SetActive(false);
                isShowControlUI=false;
            }
        }
        // This runs every frame while the condition holds; isLoad, set as sceneFadeIn starts, lets
        // the coroutine start only once.
        if(Enemy.Singleton.currentEnemyHealth<=0&&PlayerPrefs.GetInt("Level")==2&&PlayerController.singleton.currentPlayerHealth!=0){
            if(!isLoad){
                StartCoroutine(sceneFadeIn());
            }
        }
        else if(Enemy.Singleton.currentEnemyHealth<=0&&PlayerPrefs.GetInt("Level")==3&&PlayerController.singleton.currentPlayerHealth!=0){
            if(!isLoad){
                Continue.SetActive(true);
                // endTransAni must be set before TextShow starts, because textEnd uses it once the
                // text sequence finishes.
                endTransAni = GameObject.Find("UI").transform.Find("end").GetComponent<Animator>();
                // Setting alpha to 0 hides the controls while leaving the hub active, so a later
                // GameObject.Find for it still succeeds.
                GameObject.Find("ControllerHub").GetComponent<CanvasGroup>().alpha=0;
                TextShow();
                isLoad = true;
            }
           
            
        }
        else if(Enemy.Singleton.currentEnemyHealth<=0&&PlayerController.singleton.currentPlayerHealth<=0){
            if(!isLoad){
                SceneManager.LoadSceneAsync(1);
                isLoad = true;
            }
        }
    }

    /// <summary>
    /// Types the ending line over 5 seconds, then fades textEndFa to transparent over 5 more, then
    /// calls textEnd; the whole chain takes about 10 seconds.
    /// </summary>
    public void TextShow(){
        EndText.DOText("圣环已碎，传火当时，这场噩梦才刚刚开始。。。。。。。。。",5).OnComplete(()=>{
            textEndFa.DOFade(0,5).OnComplete(()=>{
                textEnd();
            });
            
        });
    }
    /// <summary>
    /// Shows the transition overlay, hides the controls, waits 4 seconds of scaled time, then
    /// starts LoadScene.
    /// </summary>
    IEnumerator sceneFadeIn(){
        if(!isLoad){
                Transition.SetActive(true);
                transAni = GameObject.Find("UI").transform.Find("Transition").GetComponent<Animator>();
                GameObject.Find("ControllerHub").SetActive(false);
                isLoad = true;
        }
        yield return new WaitForSeconds(4);
        StartCoroutine(LoadScene());
    }
    IEnumerator LoadScene(){
        SceneManager.LoadSceneAsync(1);
        yield return new WaitForSeconds(6);
    }
    private void textEnd(){
        // The continue text is found under the end object only when this runs, after the fade has
        // finished.
        GameObject.Find("UI").transform.Find("end").Find("continueText").gameObject.SetActive(true);
        endTransAni.SetBool("end",true);
    }
    public void QuitGame(){
        // Loads scene 0 from build settings, which is the scene startMag's buttons load from.
        SceneManager.LoadSceneAsync(0);
    }
}
