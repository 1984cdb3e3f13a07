// The start: a console host that does Unity's part for this game and no more. It builds the menu
// and the fight scenes in code (art and sound are blank, named placeholders), runs frames, turns
// typed commands into input and prints what the screen shows (see README).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Host
{
    /// <summary>
    /// Layer numbers for the objects built below. Each mask has one bit per layer, so 1 &lt;&lt;
    /// GroundLayer is 1024, and OverlapCircle accepts a collider when the mask's bit for that
    /// collider's layer is set.
    /// </summary>
    const int PlayerLayer = 8, EnemyLayer = 9, GroundLayer = 10;
    /// <summary>
    /// Set by Application.quitting. Both the input loop in Main and the frame loop in Run stop on
    /// it.
    /// </summary>
    static bool quit;

    /// <summary>
    /// Subscribes when the class is first used. Start only clears the flag, so the handler is never
    /// added twice.
    /// </summary>
    static Host() => Application.quitting += () => quit = true;

    public static void Main()
    {
        Start();
        // Reads one command per line until the game quits or input ends, when ReadLine gives null.
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line));
        }
    }

    public static void Start()
    {
        // Cleared first so that frames run again after an earlier run ended in a quit.
        quit = false;
        // Build index 0 is the menu and 1 is the fight. LoadScene(0) builds the menu at once, not
        // at the end of a frame.
        SceneManager.builders[0] = Menu;
        SceneManager.builders[1] = Fight;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs one command and returns the status line, or "quit".
    /// </summary>
    public static string Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // Looked up before the command so the same joystick can be released after the frames. The
        // menu scene has none, and Find gives null.
        UltimateJoystick joystick = GameObject.Find("Joystick")?.GetComponent<UltimateJoystick>();
        // "click Name" presses one button and runs a single frame, with no keys or stick applied.
        // A name with no active object does nothing, but an active object of that name without a
        // Button throws.
        if (words.Length == 2 && words[0] == "click")
        {
            Click(words[1]);
        }
        else
        {
            // A trailing number is the frame count: "Right Jump 10" gives 10 frames with the words
            // Right and Jump. Without one, a single frame runs.
            if (words.Length > 0 && int.TryParse(words[^1], out int count))
            {
                frames = count;
                words = words[..^1];
            }
            if (joystick)
            {
                // Left wins when both directions are given. The stick keeps this value for every
                // frame of the command.
                joystick.horizontal = words.Contains("Left") ? -1 : words.Contains("Right") ? 1 : 0;
            }
            // Jump and Attack press their on-screen buttons once, so they read as down on the
            // first frame below.
            foreach (string button in words.Intersect(new[] { "Jump", "Attack" }))
            {
                Click(button);
            }
            // Every remaining word must name a KeyCode member (Space, J or Escape), or Enum.Parse
            // throws. The keys count as held for all frames and as pressed on the first.
            Input.Hold(words.Except(new[] { "Left", "Right", "Jump", "Attack" }).Select(Enum.Parse<KeyCode>));
        }
        // Stops early once a frame raises Application.quitting.
        for (int i = 0; i < frames && !quit; i++)
        {
            Engine.Frame();
        }
        // Stick and keys are released after the frames so the next command starts from rest. A
        // scene load during the frames destroys the joystick, which then compares as null.
        if (joystick)
        {
            joystick.horizontal = 0;
        }
        Input.Hold(new KeyCode[0]);
        return quit ? "quit" : Status();
    }

    // Clicks the Button of the active object of that name.
    static void Click(string name) => GameObject.Find(name)?.GetComponent<Button>().onClick.Invoke();

    static string Status()
    {
        // This first part is always present: frame, scene index, the Level and restart prefs (0
        // when unset) and the time scale.
        List<string> parts = new List<string> { $"frame {Engine.frame} scene {SceneManager.current} Level {PlayerPrefs.GetInt("Level")} restart {PlayerPrefs.GetInt("restart")} timeScale {Time.timeScale}" };
        GameObject ui = GameObject.Find("UI");
        if (ui)
        {
            // Lists only the active direct children of UI, since FindObjectsOfType skips inactive
            // objects. Hidden dialogs or GameOverbg appear once they are shown.
            parts.Add("UI " + string.Join(",", UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == ui.transform).Select(t => t.name)));
        }
        // Only the fight scene has one, so the menu's status has no player part.
        PlayerController player = UnityEngine.Object.FindObjectsOfType<PlayerController>().FirstOrDefault();
        if (player)
        {
            // Facing comes from transform.right, which turns with Rotate about Y. After a 180
            // degree turn right.x is -1, and the player reads as left.
            parts.Add($"Player {Place(player.transform)} facing {(player.transform.right.x > 0 ? "right" : "left")} health {player.currentPlayerHealth} bar {UIController.Singleton.healthBar.fillAmount:0.##} {States(player)}");
        }
        // Both bosses start inactive, so this is whichever Enemy is active, if any.
        Enemy boss = UnityEngine.Object.FindObjectsOfType<Enemy>().FirstOrDefault();
        if (boss)
        {
            parts.Add($"{boss.name} {Place(boss.transform)} health {boss.currentEnemyHealth} bar {boss.enemyHealthBar.fillAmount:0.##} {States(boss)}");
        }
        // Names each playing source with its clip.
        parts.Add("sound " + string.Join(",", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => $"{a.name}:{a.clip.name}")));
        GameObject endText = GameObject.Find("EndText");
        if (endText)
        {
            parts.Add($"EndText \"{endText.GetComponent<Text>().text}\"");
        }
        return string.Join(" | ", parts);
    }

    /// <summary>
    /// At most two decimals, with trailing zeros dropped: -4 prints as "-4" and 2.456 as "2.46".
    /// </summary>
    static string Place(Transform t) => $"({t.position.x:0.##},{t.position.y:0.##})";

    /// <summary>
    /// One state name per animator layer, joined by slashes, such as "Idle/Attack1". A layer that
    /// has not run a step yet has no state and adds an empty name.
    /// </summary>
    static string States(Component c) => string.Join("/", c.GetComponent<Animator>().layers.Select(l => l.state?.name));

    /// <summary>
    /// SetActive's wake-up is held back while a scene is being built. As a result, fields set after
    /// AddComponent are in place before Awake, which runs after the builder returns.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static Button MakeButton(string name, GameObject parent, bool active = true) => Make(name, parent, active).AddComponent<Button>();

    /// <summary>
    /// Blank clips known only by name, which the status prints.
    /// </summary>
    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToArray();

    static void Menu()
    {
        GameObject menu = Make("Menu");
        startMag start = menu.AddComponent<startMag>();
        start.GameStart = MakeButton("GameStart", menu);
        start.GameQuit = MakeButton("GameQuit", menu);
    }

    static void Fight()
    {
        GameObject mainCamera = Make("MainCamera");
        mainCamera.transform.position = new Vector3(0, 0, -10);
        Camera view = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<AudioSource>();

        GameObject ground = Make("Ground");
        ground.layer = GroundLayer;
        // The box is 40 by 1 around y -3.5, so its top is at y -3.
        ground.transform.position = new Vector3(0, -3.5f, 0);
        ground.AddComponent<Collider2D>().size = new Vector2(40, 1);

        GameObject player = Make("Player");
        player.tag = "Player";
        player.layer = PlayerLayer;
        // With its default 1 by 1 box, the player's bottom at y -2.5 is y -3. That is the ground's
        // top, so physics keeps the player in place from the first frame.
        player.transform.position = new Vector3(-4, -2.5f, 0);
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.PlayerSpeed = 5;
        controller.PlayerHealth = 100;
        controller.PlayerJumpForce = 10;
        controller.jumpCheckRadious = 0.1f;
        // Puts the foot point at y -3, on the ground's top, where OverlapCircle with radius 0.1
        // finds the ground box through the onGround mask.
        controller.bottomOffset = new Vector2(0, -0.5f);
        controller.onGround = 1 << GroundLayer;
        controller.AttackOffset = new Vector3(0.8f, 0, 0);
        controller.DamageRange = 0.6f;
        // Attacks reach only colliders on the enemy layer, which both bosses use.
        controller.PlayerAttackMask = 1 << EnemyLayer;
        player.AddComponent<BetterJumping>();
        player.AddComponent<Bounds>().MainCamera = view;
        player.AddComponent<AnimateEvent>();
        player.AddComponent<SpriteRenderer>().size = new Vector2(1, 1);
        // Physics2D divides the velocity by 1 + 5 * 0.02 = 1.1 on each step.
        player.AddComponent<Rigidbody2D>().drag = 5;
        player.AddComponent<Collider2D>();
        PlayerAnimator(player.AddComponent<Animator>());
        player.AddComponent<AudioSource>();

        // The third argument picks the king's extra attack. Both bosses are built inactive.
        GameObject king = Boss("King", player, true);
        GameObject pikeMan = Boss("PikeMan", player, false);
        GameObject[] weather = { Make("Rain", null, false), Make("Snow", null, false) };

        GameObject ui = Make("UI");
        // Each dialog starts hidden. Its click hands its own object to
        // DialogMag.Singleton.CloseDialog, since foreach gives the lambda a fresh variable on each
        // pass.
        foreach (string name in new[] { "DialogOne", "DialogTwo", "DialogThree", "DialogFour", "DialogFive" })
        {
            Button dialog = MakeButton(name, ui, false);
            dialog.onClick.AddListener(() => DialogMag.Singleton.CloseDialog(dialog.gameObject));
        }
        GameObject transition = Make("Transition", ui, false);
        transition.AddComponent<Animator>();
        GameObject end = Make("end", ui);
        end.AddComponent<Animator>();
        // A hidden child of end, so GameObject.Find cannot see it until it is activated.
        GameObject continueText = Make("continueText", end, false);
        GameObject controllerHub = Make("ControllerHub", ui);
        controllerHub.AddComponent<CanvasGroup>();
        // Horizontal is the name UltimateJoystick.GetHorizontalAxis looks the joystick up by.
        Make("Joystick", controllerHub).AddComponent<UltimateJoystick>().joystickName = "Horizontal";
        foreach (string name in new[] { "Jump", "Attack" })
        {
            // A click marks the button as down for the next frame only, through
            // CrossPlatformInputManager.
            MakeButton(name, controllerHub).onClick.AddListener(() => CrossPlatformInputManager.SetButtonDown(name));
        }
        // restart and QuickGame are made as its children below, so they stay hidden from Find and
        // from the status until GameOverbg is shown.
        GameObject gameOver = Make("GameOverbg", ui, false);
        Image healthBar = Make("HealthBar", ui).AddComponent<Image>();
        Text endText = Make("EndText", ui).AddComponent<Text>();
        Text textEndFa = Make("textEndFa", ui).AddComponent<Text>();
        textEndFa.text = "textEndFa";
        // Named Continue but kept as quitGame; its click calls GameMag.QuitGame.
        Button quitGame = MakeButton("Continue", ui, false);

        // All its fields are set here, before the scene's Awake pass, which runs after Fight
        // returns.
        GameMag game = Make("GameMag").AddComponent<GameMag>();
        game.Transition = transition;
        game.ControllerHub = controllerHub;
        game.EndText = endText;
        game.ContinueText = continueText;
        game.Continue = quitGame.gameObject;
        game.textEndFa = textEndFa;
        game.King = king;
        game.PikeMan = pikeMan;
        game.Weather = weather;
        quitGame.onClick.AddListener(game.QuitGame);

        UIController uiController = Make("UIController").AddComponent<UIController>();
        uiController.restart = MakeButton("restart", gameOver);
        uiController.QuickGame = MakeButton("QuickGame", gameOver);
        uiController.GameOverbg = gameOver;
        uiController.healthBar = healthBar;

        AudioMag audio = Make("AudioMag").AddComponent<AudioMag>();
        audio.attack = Clips("swing", "hurt", "hit");
        audio.normalAttack = Clips("kingAttack", "pikeAttack");
        // Clips gives an array; this field takes its single clip.
        audio.explosionAttack = Clips("magic")[0];
        audio.background = Clips("fightMusic", "deathMusic");

        Make("DialogMag").AddComponent<DialogMag>();
    }

    static GameObject Boss(string name, GameObject player, bool king)
    {
        // Starts inactive at x 4, facing the player's x -4 at the same height above the ground.
        GameObject boss = Make(name, null, false);
        boss.layer = EnemyLayer;
        boss.transform.position = new Vector3(4, -2.5f, 0);
        EnemyController enemy = boss.AddComponent<EnemyController>();
        enemy.EnemyName = name;
        enemy.EnemyHealth = 100;
        enemy.EnemyDamage = 10;
        enemy.EnemyPos = boss.transform;
        enemy.DamageRange = 1.4f;
        enemy.AttackMask = 1 << PlayerLayer;
        enemy.Player = player.transform;
        enemy.particalFx = new[] { Make("HitParticles", boss).AddComponent<ParticleSystem>() };
        enemy.enemyHealthBar = Make(name + "HealthBar", boss).AddComponent<Image>();
        boss.AddComponent<Rigidbody2D>();
        boss.AddComponent<Collider2D>();
        boss.AddComponent<AudioSource>();

        Animator animator = boss.AddComponent<Animator>();
        AnimatorState idle = new AnimatorState("Idle");
        AnimatorState walk = new AnimatorState("Walk") { behaviours = { new bossRun { enemySpeed = 2, AttackRange = 1.5f } } };
        // Both events sit at half of the default one-second length. They fire together, in list
        // order, on the step that crosses about 0.5 s.
        AnimatorState attack = new AnimatorState("Attack") { events = { (0.5f, "AttackOne"), (0.5f, king ? "NormalAttackOne" : "NormalAttackTwo") } };
        AnimatorState attackTwo = new AnimatorState("AttackTwo") { events = { (0.5f, "AttackTwo"), (0.5f, "enemySound") } };
        // Transitions are tried in list order, and the first match wins. Death comes first and,
        // having no from state, is checked in every state; nothing leads out of it.
        AnimatorLayer layer = new AnimatorLayer
        {
            entry = idle,
            transitions =
            {
                new(null, new AnimatorState("Death"), () => animator.GetBool("Death")),
                new(idle, walk, () => animator.GetBool("Walk")),
                new(walk, idle, () => !animator.GetBool("Walk")),
                new(walk, attack, trigger: "EnemyAttack"),
                new(attack, walk, atEnd: true),
            }
        };
        // Only the king can go from Walk to AttackTwo. The EnemyAttackTwo trigger is used up when
        // it does.
        if (king)
        {
            layer.transitions.Add(new(walk, attackTwo, trigger: "EnemyAttackTwo"));
            layer.transitions.Add(new(attackTwo, walk, atEnd: true));
        }
        animator.layers.Add(layer);
        return boss;
    }

    // Layer 0: hurt and death. Layer 1: the attack combo, each step tagged "lock".
    static void PlayerAnimator(Animator animator)
    {
        AnimatorState idle = new AnimatorState("Idle");
        // Hurt lasts 0.3 s. Its ResetHurt event at time 1 fires on the step that completes the
        // state, one step before the atEnd transition takes the layer back to Idle.
        AnimatorState hurt = new AnimatorState("Hurt", 0.3f) { events = { (1, "ResetHurt") } };
        animator.layers.Add(new AnimatorLayer
        {
            entry = idle,
            transitions =
            {
                new(null, new AnimatorState("Die"), () => animator.GetBool("Die")),
                new(idle, hurt, () => animator.GetBool("Hurt")),
                new(hurt, idle, atEnd: true),
            }
        });
        // Layer 1 rests in Empty, and the loop below chains Attack1 to Attack3 from it.
        AnimatorLayer attacks = new AnimatorLayer { entry = new AnimatorState("Empty") };
        AnimatorState previous = attacks.entry;
        for (int order = 1; order <= 3; order++)
        {
            // Each step lasts 0.4 s and sends AttackBox halfway, about 0.2 s in. Its lock tag is
            // what GetCurrentAnimatorStateInfo reports for this layer.
            AnimatorState step = new AnimatorState("Attack" + order, 0.4f, "lock")
            {
                behaviours = { new AttackStateControler { order = order, transHold = 0.5f } },
                events = { (0.5f, "AttackBox") }
            };
            // A copy per pass is needed because the lambdas would otherwise all read the shared
            // loop variable, which is 4 after the loop.
            int needed = order;
            // Inserting at the front puts each step's way on to the next step ahead of its way
            // back to Empty, which is added at the end. At Attack1's end, an Attack value of 2 or
            // more moves the layer to Attack2; otherwise it returns to Empty. Attack1 starts as
            // soon as Attack is above 0.
            attacks.transitions.Insert(0, order == 1
                ? new(previous, step, () => animator.GetInteger("Attack") > 0)
                : new(previous, step, () => animator.GetInteger("Attack") >= needed, atEnd: true));
            attacks.transitions.Add(new(step, attacks.entry, atEnd: true));
            previous = step;
        }
        animator.layers.Add(attacks);
    }
}
