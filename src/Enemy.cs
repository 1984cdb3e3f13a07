/*
 * Base boss behaviour. It tracks health and shrinks a UI fill bar by the player's damage. On death
 * it advances the saved Level. AttackOne and AttackTwo damage the player found in a fixed circle
 * in front of the boss, and the sound methods forward to AudioMag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {

    static public Enemy Singleton;
    //boss属性
    [Header("boss相关属性")]
    public float EnemyHealth;
    [SerializeField]
    public float currentEnemyHealth;
    public string EnemyName;
    public Transform EnemyPos;
    protected Rigidbody2D EnemyRb;
    protected Animator EnemyAni;
    public float EnemyDamage;

    //怪物特效
    public Image enemyHealthBar;
    public Vector3 AttackOffset;
    public float DamageRange;
    public LayerMask AttackMask;
    public ParticleSystem[] particalFx;


    [Header("玩家信息")]
    public Transform Player;


    private void Awake()
    {
        Singleton = this;
    }

    void Start() {
        // Health starts full, and EnemyHealth stays the divisor that scales the health bar.
        currentEnemyHealth = EnemyHealth;
        EnemyRb = GetComponent<Rigidbody2D>();
        EnemyAni = GetComponent<Animator>();
        // The animator gets the player's health only once, here.
        EnemyAni.SetFloat("PlayerHealth", PlayerController.singleton.currentPlayerHealth);
        EnemyAni.SetBool("Walk", true);
    }

    public void AttackOne()
    {
        AttackBox(new Vector3(-0.47f, 0.27f, 0), 1.4f);
    }

    public void AttackTwo()
    {
        AttackBox(new Vector3(0, 0.42f, 0), 2);
    }

    public void AttackBox(Vector3 offset, float DamageRange)
    {
        // Storing the offset lets OnDrawGizmosSelected draw the last checked centre, but the
        // radius it draws is the DamageRange field, not this parameter.
        AttackOffset = offset;
        // The centre uses transform.right and up, so the offset turns with the boss. OverlapCircle
        // returns one collider on AttackMask, which must carry a PlayerController.
        Collider2D player = Physics2D.OverlapCircle(transform.position + transform.right * AttackOffset.x + transform.up * AttackOffset.y, DamageRange, AttackMask);
        if (player != null)
        {
            player.GetComponent<PlayerController>().takeDamage();
        }
    }

    public void takeEnemyDamage() {
        // A dead boss takes no more hits, so its level is advanced only once.
        if (currentEnemyHealth <= 0)
        {
            return;
        }
        // The bar drops by damage over max health: 20 damage against 200 max removes 0.1 of the
        // fill.
        enemyHealthBar.fillAmount -= (PlayerController.singleton.PlayerAttackedDamage )/ EnemyHealth;
        currentEnemyHealth -= PlayerController.singleton.PlayerAttackedDamage;
        particalFx[0].Play();
        if (currentEnemyHealth <= 0)
        {
            // On death the saved Level goes from 1 to 2, also resetting restart to 0, or from 2 to
            // 3. Any other level is left unchanged.
            if (PlayerPrefs.GetInt("Level") == 1)
            {
                PlayerPrefs.SetInt("Level", 2);
                PlayerPrefs.SetInt("restart", 0);
            }
            else if (PlayerPrefs.GetInt("Level") == 2)
            {
                PlayerPrefs.SetInt("Level", 3);
            }
        }
    }

    public void enemySound()
    {
        AudioMag.Singleton.MagicSound();
    }

    public void NormalAttackOne()
    {
        AudioMag.Singleton.NormalAttackOne();
    }

    public void NormalAttackTwo()
    {
        AudioMag.Singleton.NormalAttackTwo();
    }

    void OnDrawGizmosSelected() {
        Gizmos.DrawWireSphere(transform.position + transform.right * AttackOffset.x + transform.up * AttackOffset.y, DamageRange);
    }
}
