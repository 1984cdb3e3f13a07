/*
 * Clamps the sprite every LateUpdate, after movement, so its whole extent stays inside the camera
 * view. Start computes the screen's top-right world corner once, and the clamp mirrors it. This
 * assumes a view centred on the origin that doesn't move.
 */
using UnityEngine;

public class Bounds : MonoBehaviour
{
    public Camera MainCamera;
   

    private Vector2 screenBounds;
    private float objectWidth;
    private float objectHeight;
    
    // Use this for initialization
    void Start()
    {   
        screenBounds = MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, MainCamera.transform.position.z));
        objectWidth = transform.GetComponent<SpriteRenderer>().bounds.extents.x; // object width
        objectHeight = transform.GetComponent<SpriteRenderer>().bounds.extents.y; // object height
       
    }
    void LateUpdate()
    {
        Vector3 viewPos = transform.position;
        // E.g. corner x 8 and half-width 0.5 keep x between −7.5 and 7.5.
        viewPos.x = Mathf.Clamp(viewPos.x, screenBounds.x * -1 + objectWidth, screenBounds.x - objectWidth);
        viewPos.y = Mathf.Clamp(viewPos.y, screenBounds.y * -1 + objectHeight, screenBounds.y - objectHeight);
        transform.position = viewPos;
    }
}
