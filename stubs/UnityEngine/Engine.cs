// A plain stand-in for the Unity engine: the frame loop that the host runs, time, input, scenes and random numbers.
namespace UnityEngine
{
    // The host's side of the engine: it runs frames of fixed length and can clear everything.
    // The host's contacts are reported in the physics step, after the bodies move and before Update, as in Unity.
    public static class Engine
    {
        internal static readonly List<(MonoBehaviour behaviour, string method, float at, float rate)> invokes = new();

        public static void Run(float seconds, Action contacts = null)
        {
            for (int n = (int)MathF.Round(seconds / Time.deltaTime); n > 0; n--) Frame(contacts);
        }

        static void Frame(Action contacts)
        {
            Time.frame++;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started)) { b.started = true; b.Call("Start"); }
            Each(behaviours, "FixedUpdate");
            foreach (var body in Object.FindObjectsOfType<Rigidbody>()) body.Step();
            contacts?.Invoke();
            Each(behaviours, "Update");
            var due = invokes.Where(i => i.at <= Time.time + 1e-4f).OrderBy(i => i.at).ToList();
            invokes.RemoveAll(due.Contains);
            foreach (var i in due.Where(i => i.behaviour.live))
            {
                if (i.rate > 0) invokes.Add(i with { at = i.at + i.rate });
                i.behaviour.Call(i.method);
            }
            foreach (var o in Object.doomed.ToList()) Object.Kill(o);
            Object.doomed.Clear();
            Input.keysDown.Clear();
            Input.keysUp.Clear();
            Input.mouseUp.Clear();
        }

        static void Each(MonoBehaviour[] behaviours, string method)
        {
            foreach (var b in behaviours.Where(b => b.live)) b.Call(method);
        }

        public static void Clear()
        {
            foreach (var g in GameObject.all.ToList()) Object.Kill(g);
            invokes.Clear();
            Object.doomed.Clear();
            Time.frame = 0;
            Input.axes.Clear();
            Input.buttons.Clear();
        }
    }

    public static class Time
    {
        public const float deltaTime = 0.02f;
        internal static int frame;
        public static float time => frame * deltaTime;
    }

    public enum KeyCode { LeftShift, Space, R }

    // Holds what the host sets: axes, buttons held, keys and mouse buttons pressed or released this frame, the mouse.
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new();
        public static readonly HashSet<string> buttons = new();
        public static readonly HashSet<KeyCode> keysDown = new(), keysUp = new();
        public static readonly HashSet<int> mouseUp = new();
        public static Vector3 mousePosition;

        public static float GetAxis(string axis) => axes.GetValueOrDefault(axis);
        public static bool GetButton(string button) => buttons.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool GetMouseButtonUp(int button) => mouseUp.Contains(button);
    }

    public static class Random
    {
        static readonly System.Random random = new(1);
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene builders that the host registers, by build index.
        public static Action[] scenes;

        public static void LoadScene(int index)
        {
            foreach (var g in GameObject.all.Where(g => !g.kept && g.transform.parent == null).ToList()) Object.Kill(g);
            scenes[index]();
        }
    }
}
