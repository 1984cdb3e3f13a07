/*
 * Moves the player, jumps and attacks from keyboard or on-screen input. Update samples button
 * presses and checks for ground; FixedUpdate applies velocity, drives animator parameters and
 * consumes the latched attack press. The player also holds its own health, which takeDamage lowers
 * by the enemy singleton's damage while UIController shrinks the health bar. Attack hits come from
 * an overlap circle in front of the player, scoring against EnemyController and playing sounds
 * through AudioMag.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    public static PlayerController singleton;
    [Header("玩家基本属性")]
    [SerializeField]
    public float PlayerSpeed;
    public float PlayerHealth;
    [SerializeField]
    public float currentPlayerHealth;
    [Header ("跳跃相关属性")]
    public float PlayerJumpForce;
    public float jumpCheckRadious;
    [Tooltip("攻击范围")]
    public Vector3 AttackOffset;
    [Header ("攻击相关属性")]
    public float PlayerAttackedDamage =10f;
    [Tooltip("碰撞块伤害范围")]
    public float DamageRange;
    public LayerMask PlayerAttackMask;
    bool isMove;
    
    bool isOnGround = true;
    bool isAttack;
    bool isHurt;
    bool AttackPressed;
    bool playerFliped;
    [Header("玩家组件")]
    private Animator playerAni;
    private Rigidbody2D playerRb;
    private Collider2D playerCol;
    public LayerMask onGround;
    public Vector2 bottomOffset;
    private void Awake() {
        // The most recently woken player always becomes the singleton.
        singleton = this;
        currentPlayerHealth=PlayerHealth;
    }
    void Start()
    {
        playerAni = GetComponentInChildren<Animator>();
        playerRb = GetComponent<Rigidbody2D>();
        playerCol= GetComponent<Collider2D>();
    }
    void Update()
    {
        // The ground check runs before the jump test so that a jump uses this frame's ground
        // state.
        physicsCheck();
        if(Input.GetKeyDown(KeyCode.Space)||CrossPlatformInputManager.GetButtonDown("Jump")){
            if(isOnGround){
                Jump();
            }

        }
        if(Input.GetKeyDown(KeyCode.J)||CrossPlatformInputManager.GetButtonDown("Attack")){
            // The press is latched here because GetKeyDown is only true for one frame, while
            // Attack reads it in FixedUpdate, which may not run that frame.
            AttackPressed=true;
        }
    }
    private void FixedUpdate() {
        Move();
        aniAction();
        Attack();
    }
    private void physicsCheck(){
        isOnGround = Physics2D.OverlapCircle(transform.position+(Vector3)bottomOffset,jumpCheckRadious,onGround);
    }
    /// <summary>
    /// 主角基本动作：移动。
    /// </summary>
    private void Move(){
        // Reads the on-screen joystick axis; keyboard arrows feed movement only if
        // UltimateJoystick maps them.
        float horizontalCommand = UltimateJoystick.GetHorizontalAxis("Horizontal");
        AnimatorStateInfo animatorState =playerAni.GetCurrentAnimatorStateInfo(1);
        // While animator layer 1 is in a state tagged "lock", horizontal input is ignored and the
        // current velocity is left unchanged.
        if(horizontalCommand!=0&&!(animatorState.IsTag("lock"))){
            playerRb.velocity = new Vector2(horizontalCommand*PlayerSpeed,playerRb.velocity.y);
            isMove=true;
            if(playerRb.velocity.x>0&&playerFliped==true){
                // Turning 180 degrees on Y flips the sprite and also points transform.right in the
                // facing direction, which AttackBox and OnDrawGizmos use to place the hit circle.
                transform.Rotate(0,180,0);
                playerFliped=false;
            }
            else if(playerRb.velocity.x<0&&playerFliped==false){
                transform.Rotate(0,180,0);
                playerFliped=true;
            }
        }
        else{
            isMove = false;
        }
        
    }
    private void Jump(){
        isMove = false;
        // Clearing vertical velocity first gives every jump the same upward speed, whatever the
        // body was doing before.
        playerRb.velocity = new Vector2(playerRb.velocity.x,0);
        playerRb.velocity+=Vector2.up*PlayerJumpForce;
    }
    //攻击动作设置
    private void Attack(){
        
        if(AttackPressed){
            // Each press raises the Attack counter by one, which the animator can use to chain
            // combo steps; aniAction puts it back to 0 while running or in the air.
            playerAni.SetInteger("Attack",playerAni.GetInteger("Attack")+1);
            isAttack = true;
            playerAni.SetBool("isAttack",isAttack);
            AttackPressed=false;
        }
    }
    //攻击碰撞体
    public   void AttackBox(){
        
        // The circle sits AttackOffset.x ahead of and AttackOffset.y above the player, in facing
        // direction; only the first collider found on PlayerAttackMask is hit.
        Collider2D enemy = Physics2D.OverlapCircle(transform.position+transform.right*AttackOffset.x + transform.up*AttackOffset.y,DamageRange,PlayerAttackMask);
        if(enemy!=null){
            // The collider found must carry an EnemyController component.
            enemy.GetComponent<EnemyController>().takeEnemyDamage(); 
            AudioMag.Singleton.AttackEnemyAudio();
        }
        else{
            AudioMag.Singleton.AttackAudio();
        }
        
    }
    //受击动作
    private void Hurted(){
        playerAni.SetBool("Hurt",isHurt);
    }
    private void Die(){
        // Checking the Die bool means the death animation and the background audio call happen
        // only once.
        if(currentPlayerHealth<=0&&!playerAni.GetBool("Die")){
            playerAni.SetBool("Die",true);
            AudioMag.Singleton.BackGround();
        }
    }
    //动作转换
    private void aniAction(){
        if(isMove){
            playerAni.SetBool("run",true);
            playerAni.SetInteger("Attack",0);
        }
        else{
            playerAni.SetBool("run",false);
        }
        if(isOnGround){
            playerAni.SetBool("jump",false);
        }
        else{
            playerAni.SetBool("jump",true);
            playerAni.SetInteger("Attack",0);
        }
        Die();
        Hurted();
    }
    public void takeDamage(){
        // The bar is updated against maximum health: with PlayerHealth 100 and EnemyDamage 10, its
        // fill drops by 0.1 per hit.
        UIController.Singleton.playerHealthBar(PlayerHealth,Enemy.Singleton.EnemyDamage);
        currentPlayerHealth -= Enemy.Singleton.EnemyDamage;
        isHurt = true;
        AudioMag.Singleton.BeAttackAudio();
    }
    /// <summary>
    /// Clears the hurt flag so the next Hurted call turns the animator's Hurt bool off.
    /// </summary>
    public void ResetHurt(){
        isHurt = false;
    }
    /// <summary>
    /// Draws the attack circle and ground-check circle at the same positions used in AttackBox and
    /// physicsCheck.
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color=Color.red;
        Gizmos.DrawWireSphere(transform.position+transform.right*AttackOffset.x + transform.up*AttackOffset.y,DamageRange);
        Gizmos.DrawWireSphere((Vector2)transform.position+bottomOffset,jumpCheckRadious);
    }
}
