using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the dialogue Text, reachable through a static Singleton field.
/// </summary>
public class DialogMag : MonoBehaviour {

    static public DialogMag Singleton;
    public Text dialoText;
}
