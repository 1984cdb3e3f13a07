/*
 * Boss subclass that sets the animator's Death flag every frame once health is zero or less.
 * LookDirection turns the boss to face the player.
 */
using DG.Tweening;
using UnityEngine;

public class EnemyController : Enemy
{
    public bool isFliped;

    private void Update()
    {
        if (currentEnemyHealth <= 0)
        {
            EnemyAni.SetBool("Death", true);
        }
    }

    public void LookDirection()
    {
        Vector3 newScale = transform.localScale;
        // Each turn negates z scale and rotates 180° about y. isFliped records the facing, so a
        // turn happens only when the player crosses to the other side.
        newScale.z *= -1;
        if(transform.position.x > Player.position.x && isFliped)
        {
            transform.localScale = newScale;
            transform.Rotate(0, 180, 0);
            isFliped = false;
        }
        else if(transform.position.x < Player.position.x && !isFliped)
        {
            transform.localScale = newScale;
            transform.Rotate(0, 180, 0);
            isFliped = true;
        }
    }


}
