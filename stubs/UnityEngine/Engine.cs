// A plain stand-in for the Unity engine: its frame loop, time, keyboard input and logging. Nothing is drawn.
namespace UnityEngine
{
    // The engine's part: the objects of the scene, and the frame loop that plays them.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> pending = new List<Coroutine>();
        static int frames;

        internal static List<T> All<T>()
        {
            return objects.SelectMany(o => o.components).OfType<T>().ToList();
        }

        // Empties the world, so that a new scene starts afresh.
        public static void Clear()
        {
            objects.Clear();
            pending.Clear();
            frames = 0;
            Time.time = 0;
            Input.held = new HashSet<KeyCode>();
        }

        // Once the scene is built and its values set: Awake on every behaviour, then Start.
        public static void Begin()
        {
            All<MonoBehaviour>().ForEach(b => b.Call("Awake"));
            All<MonoBehaviour>().ForEach(b => b.Call("Start"));
        }

        // One frame, a fixed step, with these keys held.
        public static void Frame(IEnumerable<KeyCode> keys)
        {
            Time.time = ++frames * Time.deltaTime;
            Input.down = keys.Except(Input.held).ToHashSet();
            Input.held = keys.ToHashSet();
            // FixedUpdate runs exactly once a frame here, while Unity runs it zero or more times a
            // frame.
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            foreach (Coroutine coroutine in pending.ToList())
            {
                if (pending.Contains(coroutine) && coroutine.due <= Time.time + 0.0001f)
                {
                    coroutine.Step();
                }
            }
        }

        static void Send(string message)
        {
            All<MonoBehaviour>().ForEach(b =>
            {
                if (b.enabled)
                {
                    b.Call(message);
                }
            });
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This is fixed here, while Unity's deltaTime is the real time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        A, D, E, J, K, L, S, Space, LeftShift, LeftArrow, RightArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        // -1, 0 or 1 from A/D and the arrow keys.
        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal")
            {
                return 0;
            }
            return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Draws nothing.
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
