/*
 * Plays player, boss and background clips through three AudioSources that Start finds by scene
 * object name, so those objects must exist by then. The boss source is picked from the saved Level
 * key: 1 uses King, 2 uses PikeMan, and any other value leaves it unset. Each public method swaps
 * a clip into its source and plays it. The enemy methods need that boss source to be set.
 */
using UnityEngine;

public class AudioMag : MonoBehaviour {

    static public AudioMag Singleton;
     
    [Header("玩家音响")]
    public AudioClip[] attack;
    private AudioSource myAudio;//玩家音源

    [Header("敌人音响")]
    private AudioSource enemyAudio;//boss音源
    public AudioClip[] normalAttack;
    public AudioClip explosionAttack;

    [Header("背景音响")]
    public AudioClip[] background;//背景音源
    private AudioSource backgroundMusic;
    void Awake()
    {
        // Each Awake overwrites Singleton, so the last AudioMag to wake is the one other code
        // reaches.
        Singleton = this;
    }

    void Start () {
        myAudio = GameObject.Find("Player").GetComponent<AudioSource>();
        backgroundMusic = GameObject.Find("MainCamera").GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("Level") == 1) {
            enemyAudio = GameObject.Find("King").GetComponent<AudioSource>();
        }
        else if (PlayerPrefs.GetInt("Level") == 2) {
            enemyAudio = GameObject.Find("PikeMan").GetComponent<AudioSource>();
        }
        BackGround();
    }

    public void AttackAudio()
    {
        // attack is indexed by method: 0 for AttackAudio, 1 for BeAttackAudio, 2 for
        // AttackEnemyAudio, so it needs at least three clips.
        myAudio.clip = attack[0];
        myAudio.Play();
    }

    public void BeAttackAudio()
    {
        myAudio.clip = attack[1];
        myAudio.Play();
    }

    public void AttackEnemyAudio()
    {
        myAudio.clip = attack[2];
        myAudio.Play();
    }

    public void BackGround()
    {
        // Picks background[0] while the player's health is above zero and background[1] otherwise.
        // It reads health only when called, and PlayerController.singleton must exist by Start.
        if (PlayerController.singleton.currentPlayerHealth > 0)
        {
            backgroundMusic.clip = background[0];
            backgroundMusic.Play();
        }
        else if (PlayerController.singleton.currentPlayerHealth <= 0)
        {
            backgroundMusic.clip = background[1];
            backgroundMusic.Play();
        }
    }

    public void MagicSound()
    {
        enemyAudio.clip = explosionAttack;
        enemyAudio.Play();
    }

    public void NormalAttackOne()
    {
        enemyAudio.clip = normalAttack[0];
        enemyAudio.Play();
    }

    public void NormalAttackTwo()
    {
        enemyAudio.clip = normalAttack[1];
        enemyAudio.Play();
    }
}
