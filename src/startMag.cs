/*
 * Handles the start menu: on wake it sets the stored level to 1 and the restart count to 0, then
 * its buttons either load scene 1 or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class startMag : MonoBehaviour
{
    public Button GameStart;
    public Button GameQuit;
    private void Awake() {
        PlayerPrefs.SetInt("Level",1);
        PlayerPrefs.SetInt("restart",0);
        GameStart.onClick.AddListener(()=>{OnClick(GameStart.gameObject);});
        GameQuit.onClick.AddListener(()=>{OnClick(GameQuit.gameObject);});
    }
  public void OnClick(GameObject go){
        if(go==GameStart.gameObject){
            SceneManager.LoadSceneAsync(1);
        }
        else if(go==GameQuit.gameObject){
            Application.Quit();  
        }
  }
}
