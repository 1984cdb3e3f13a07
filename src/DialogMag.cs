using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the dialogue Text, reachable through a static Singleton field.
/// </summary>
public class DialogMag : MonoBehaviour {

    static public DialogMag Singleton;
    public Text dialoText;

    void Awake()
    {
        Singleton = this;
    }

    /// <summary>
    /// A dialog's button calls this: the dialog closes and time runs again.
    /// </summary>
    public void CloseDialog(GameObject dialog)
    {
        dialog.SetActive(false);
        Time.timeScale = 1;
    }
}
