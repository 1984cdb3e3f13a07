/*
 * Stores the first awakened instance statically; later instances leave it unchanged.
 */
using UnityEngine;

public class AnimateEvent : MonoBehaviour
{

    public static AnimateEvent _instance;

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }
    }

}
