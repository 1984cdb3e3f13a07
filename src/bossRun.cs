/*
 * Runs on an animator state and moves the boss horizontally toward the player each update, without
 * changing its own height. Within AttackRange it fires an attack trigger, and on level 1 it
 * randomly picks one of two attacks. Once the player's health reaches zero it stops walking and
 * passes the health to the animator. On exit it resets the triggers so a leftover trigger does not
 * fire again.
 */
using UnityEngine;

public class bossRun : StateMachineBehaviour
{
    public float enemySpeed;
    public float AttackRange;
    Transform Player;
    Rigidbody2D EnemyRb;
    EnemyController boss;
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // References are looked up again on every state entry; a GameObject tagged "Player" must
        // exist.
        Player = GameObject.FindGameObjectWithTag("Player").transform;
        EnemyRb = animator.GetComponent<Rigidbody2D>();
        boss = animator.GetComponent<EnemyController>();
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(PlayerController.singleton.currentPlayerHealth>0){
            // n ranges from 1 to 9: values 1 to 5 pick EnemyAttack and 6 to 9 pick EnemyAttackTwo,
            // so the first attack is chosen slightly more often.
            int n=Random.Range(1,10);
            Vector2 target = new Vector2(Player.position.x,EnemyRb.position.y);
            Vector2 newPosition = Vector2.MoveTowards(EnemyRb.transform.position,target,enemySpeed*Time.fixedDeltaTime);
            EnemyRb.MovePosition(newPosition);
            if(Vector2.Distance(Player.position,EnemyRb.transform.position)<=AttackRange){
                if(PlayerPrefs.GetInt("Level")==1){
                    if(n>=1&&n<=5){
                        animator.SetTrigger("EnemyAttack");
                    }
                    else if(n>=5&&n<=10){
                        animator.SetTrigger("EnemyAttackTwo");
                    }
                }
                else{
                    animator.SetTrigger("EnemyAttack");
                }
               
            }
        }
        else{
            animator.SetFloat("PlayerHealth",PlayerController.singleton.currentPlayerHealth);
            animator.SetBool("Walk",false);
        }
        
        // LookDirection is called on every update, in both branches.
        boss.LookDirection();
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.ResetTrigger("EnemyAttack");
        if(PlayerPrefs.GetInt("Level")==1){
            animator.ResetTrigger("EnemyAttackTwo");
        }
    }
}
