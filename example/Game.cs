// The host's part, as Unity would do it: builds the game's scene in code, plays it frame by frame from typed input and prints what happened.
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class Game
{
    /// <summary>
    /// Layer numbers, not masks: Mask turns 8 into 1 &lt;&lt; 8 = 256 for the physics queries,
    /// while a GameObject's layer field takes the number itself.
    /// </summary>
    public const int WallLayer = 8, EnemyLayer = 9;
    public readonly GameObject player, enemy, background, secondPlayer;
    public readonly Camera cam;
    public readonly Image[] bars = new Image[4];
    /// <summary>
    /// The last move and run values sent to the second player; Play compares each frame's keys
    /// against them, so OnMove and OnRun fire only when the held keys change.
    /// </summary>
    Vector2 move;
    bool run;

    public Game()
    {
        // GameObject's constructor adds each object to the engine's static list. Without this, a
        // second Game (as each test makes) would play on top of the previous scene and its pending
        // coroutines.
        Engine.Clear();
        GameObject ground = Box("Ground", new Vector3(0, -0.5f, 0), new Vector2(40, 1));
        ground.tag = "Ground";
        // A trigger box of the same size over the solid one: the solid box holds the player up,
        // and this one sends the player trigger messages carrying the Ground tag.
        Set(ground.AddComponent<BoxCollider2D>(), "size", new Vector2(40, 1), "isTrigger", true);
        // The wall spans x 4 to 5, so a 1-wide body walking right stops with its centre at 3.5.
        Box("Wall", new Vector3(4.5f, 3, 0), new Vector2(1, 6)).layer = WallLayer;
        GameObject ham = Box("Ham", new Vector3(-3, 1, 0), new Vector2(1, 2));
        ham.tag = "Ham";
        ham.GetComponent<BoxCollider2D>().isTrigger = true;

        player = Body("Player", new Vector3(0, 1, 0));
        // Each name must match a field of the component exactly, or Field returns null and
        // SetValue throws. wallCheck sits half a unit ahead of the player's centre.
        Set(player.AddComponent<Playertest>(), "speedRun", 5f, "powerJump", 6f, "speedSit", 1f, "lengthPointCheck", 0.1f,
            "wallLayer", Mask(WallLayer), "wallCheck", Point(player, 0.5f, 0).transform);
        Set(player.AddComponent<MP>(), "maxMP", 100f, "rateManaDown", 200f, "rateManaUp", 100f, "restoreDelay", 0.5f);
        Set(player.AddComponent<Health>(), "HPMax", 100f, "_time", 0.5f);
        Set(player.AddComponent<ComboAttack>(), "kickDuration", 0.3f, "knockbackForceSpecial", 8f, "knockbackForcePunch", 3f,
            "attackPoint", Point(player, 0.8f, 0), "attackPointSpecial", Point(player, 1, 0), "radius", 0.5f, "layerEnemy", Mask(EnemyLayer), "_dameEnemy", 10f);
        Set(player.AddComponent<Ledge>(), "radius", 0.1f, "ledgeCheck", Point(player, 0.5f, 0.9f).transform, "Wall", Mask(WallLayer));
        Animator animator = player.GetComponent<Animator>();
        // Setting any of Attack0 to Attack3 sends the Attack message to every component of the
        // player, standing in for the clips' animation events; kick and S_punch likewise call
        // ApplyPunch and ApplySpecialAttack.
        for (int i = 0; i < 4; i++)
        {
            animator.events["Attack" + i] = "Attack";
        }
        animator.events["kick"] = "ApplyPunch";
        animator.events["S_punch"] = "ApplySpecialAttack";

        enemy = Body("Enemy", new Vector3(1.5f, 1, 0));
        enemy.layer = EnemyLayer;
        Set(enemy.AddComponent<HP_Enemy>(), "HP_EnemyMax", 50f, "_time", 0.5f);
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<KnockBlack>();

        GameObject hud = new GameObject("HUD");
        for (int i = 0; i < 4; i++)
        {
            bars[i] = new GameObject("Bar" + i).AddComponent<Image>();
        }
        // The bars go total HP, current HP, total MP, current MP; Status reads only the two
        // current ones.
        Set(hud.AddComponent<HealthBar>(), "playerHealth", player.GetComponent<Health>(), "totalHealthBar", bars[0], "currentHealthBar", bars[1],
            "playerMP", player.GetComponent<MP>(), "totalMPBar", bars[2], "currentMPBar", bars[3]);

        cam = Set(new GameObject("Camera").AddComponent<Camera>(), "farClipPlane", 30f);
        // Puts the camera at (0, 1, -10) before Engine.Begin runs Awake and Start.
        Follow();
        background = new GameObject("Background");
        background.transform.position = new Vector3(0, 1, 10);
        Set(background.AddComponent<PrallaxEffect>(), "cam", cam, "followTarget", player.transform);

        secondPlayer = Body("Player2", new Vector3(8, 1, 0));
        secondPlayer.AddComponent<PlayerController>();
        // Comes last, so that Awake and Start see every value Set wrote above.
        Engine.Begin();
    }

    // Sets a component's serialized values by field name, as the scene loader does.
    public static T Set<T>(T component, params object[] values)
    {
        // Values come in name-value pairs, so i steps by two; an odd count leaves the last name
        // without a value and throws.
        for (int i = 0; i < values.Length; i += 2)
        {
            Field(component, (string)values[i]).SetValue(component, values[i + 1]);
        }
        return component;
    }

    static FieldInfo Field(object component, string name)
    {
        // Private fields are found only when they are declared on the component's own type, not on
        // a base class.
        return component.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    static LayerMask Mask(int layer)
    {
        return new LayerMask { value = 1 << layer };
    }

    static GameObject Box(string name, Vector3 position, Vector2 size)
    {
        GameObject box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider2D>().size = size;
        return box;
    }

    static GameObject Body(string name, Vector3 position)
    {
        // Bodies are 1 by 2; placed at y 1, their bottom rests on the ground's top at y 0.
        GameObject body = Box(name, position, new Vector2(1, 2));
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        return body;
    }

    /// <summary>
    /// As a child of the parent's transform, the point mirrors to the other side when the parent's
    /// localScale.x flips to -1.
    /// </summary>
    static GameObject Point(GameObject parent, float x, float y)
    {
        GameObject point = new GameObject(parent.name + "Point");
        point.transform.parent = parent.transform;
        point.transform.localPosition = new Vector3(x, y, 0);
        return point;
    }

    void Follow()
    {
        Vector3 p = player.transform.position;
        cam.transform.position = new Vector3(p.x, p.y, -10);
    }

    // Frames with these keys held; the second player's input comes as the Input System's PlayerInput would send it.
    public void Play(int frames, params KeyCode[] keys)
    {
        PlayerController controller = secondPlayer.GetComponent<PlayerController>();
        for (int i = 0; i < frames; i++)
        {
            // 1 for D alone, -1 for A alone, 0 for neither or both.
            Vector2 m = new Vector2((keys.Contains(KeyCode.D) ? 1 : 0) - (keys.Contains(KeyCode.A) ? 1 : 0), 0);
            if (m != move)
            {
                move = m;
                // Like PlayerInput, a non-zero move is sent as started, and a return to zero as
                // canceled.
                controller.OnMove(new InputAction.CallbackContext(m, m != Vector2.zero, m == Vector2.zero));
            }
            if (keys.Contains(KeyCode.LeftShift) != run)
            {
                run = !run;
                controller.OnRun(new InputAction.CallbackContext(null, run, !run));
            }
            Engine.Frame(keys);
            // Runs after the frame, so during a frame components see the camera where the previous
            // frame left it.
            Follow();
        }
    }

    /// <summary>
    /// Read by reflection, since the enemy's current HP is not a public field.
    /// </summary>
    public float EnemyHP => (float)Field(enemy.GetComponent<HP_Enemy>(), "CurrentHP_Enemy").GetValue(enemy.GetComponent<HP_Enemy>());

    public string Status()
    {
        Animator animator = player.GetComponent<Animator>();
        Playertest playertest = player.GetComponent<Playertest>();
        MP mp = player.GetComponent<MP>();
        Health health = player.GetComponent<Health>();
        string bools = string.Join(",", animator.bools.Where(b => b.Value).Select(b => b.Key));
        return $"t={Time.time:F2} player {P(player.transform.position)} v {P(player.GetComponent<Rigidbody2D>().velocity)} "
            + $"{(player.transform.localScale.x > 0 ? "right" : "left")} [{bools}] trigger={animator.lastTrigger ?? "-"} running={playertest.isRunning} "
            + $"crouching={playertest.isCrouching} height={player.GetComponent<BoxCollider2D>().size.y:F2} control={playertest.enabled} "
            + $"| HP {health.currentHealth:F0} MP {mp.currentMP:F0} bars {bars[1].fillAmount:F2}/{bars[3].fillAmount:F2} "
            + $"| enemy {P(enemy.transform.position)} HP {EnemyHP:F0} "
            + $"active={enemy.GetComponent<Enemy>().enabled} | ledge={player.GetComponent<Ledge>().ledgeDetected} | background {P(background.transform.position)} "
            + $"| player2 {P(secondPlayer.transform.position)} sit={secondPlayer.GetComponent<PlayerController>().isSit}";
    }

    static string P(Vector3 v)
    {
        return $"({v.x:F2}, {v.y:F2}, {v.z:F2})";
    }

    // Each line: an optional repeat count, then the keys held; a blank line is one frame with no key held.
    public static void Main()
    {
        Game game = new Game();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames = 1;
            // A leading number is the repeat count: "3 D LeftShift" plays three frames with D and
            // LeftShift held. A count of zero or below plays nothing, but the status still prints.
            if (words.Count > 0 && int.TryParse(words[0], out int count))
            {
                frames = count;
                words.RemoveAt(0);
            }
            // Key names must match KeyCode exactly, case included; one unknown word drops the
            // whole line with nothing played.
            string unknown = words.FirstOrDefault(w => !Enum.GetNames<KeyCode>().Contains(w));
            if (unknown != null)
            {
                Console.WriteLine($"no such key: {unknown}");
                continue;
            }
            game.Play(frames, words.Select(Enum.Parse<KeyCode>).ToArray());
            Console.WriteLine(game.Status());
        }
    }
}
