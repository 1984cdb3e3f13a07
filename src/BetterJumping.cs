/*
 * Shapes jumps by adding gravity each frame: a falling body gets (fallMultiplier − 1) times
 * gravity extra, and a rising one without Space held gets (lowJumpMultiplier − 1).
 */
using UnityEngine;

public class BetterJumping : MonoBehaviour
{
    public float fallMultiplier = 3f;
    public float lowJumpMultiplier = 8f;

    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        if (rb.velocity.y < 0)//下落
        {
            // With fallMultiplier 3 and gravity −9.81, velocity gains about −19.6 per second
            // extra.
            rb.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
        }
        else if (rb.velocity.y > 0 && !Input.GetKey(KeyCode.Space))//低跳
        {
            rb.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
        }
    }

}
