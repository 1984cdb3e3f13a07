/*
 * Drives the health bar and the game-over panel with its restart and quit buttons. The game-over
 * flag set here is read by GameMag, and restarting raises the stored restart count that GameMag
 * uses to pick a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UIController : MonoBehaviour
{
    public static UIController Singleton;
    public Button restart;
    public Button QuickGame;
    public GameObject GameOverbg;
    public bool isShowGameOverbg;
    public Image healthBar;
    
    private void Awake() {
        // The first UIController to wake keeps the singleton, and later ones do not replace it.
        if (Singleton == null)
        {
            Singleton = this;
        }
        restart.onClick.AddListener(()=>{onClick(restart.gameObject);});
        QuickGame.onClick.AddListener(()=>{onClick(QuickGame.gameObject);});
    }
    public void GameStop(){
        GameOverbg.SetActive(true);
    }
    private void onClick(GameObject go){
       if(go==restart.gameObject){
            SceneManager.LoadSceneAsync(1);
            // Raising the count makes the next scene load show a later dialog.
            PlayerPrefs.SetInt("restart",PlayerPrefs.GetInt("restart")+1);
            isShowGameOverbg=false;
            GameOverbg.SetActive(false);
       }else if(go==QuickGame.gameObject){
            Application.Quit(); 
       }
    }
    
    public void playerHealthBar(float health,float hitedCost){
        // Image.fillAmount is clamped to 0 to 1, so an overshoot lands exactly on 0: a fill of
        // 0.05 minus 0.1 becomes 0 and sets the flag.
        healthBar.fillAmount -= hitedCost/health;
        if(healthBar.fillAmount==0){
            isShowGameOverbg=true;
        }
    }
}
