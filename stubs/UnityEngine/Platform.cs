// Stand-in for the Unity engine, not the engine: time, input, sound, animators, meshes, saved ints
// and the platform. With no engine behind them, sounds, logs, URLs and scene loads print one line
// to standard output; gizmos and debug lines draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>
        /// The host presses a key: GetKeyDown is true for it during the next frame only.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawRay(Ray ray)
        {
        }

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// PlayerPrefs here live only in this dictionary for the life of the process and start
        /// empty, unlike Unity, which saves them on the device between runs.
        /// </summary>
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public class AudioSource : Component
    {
        public float pitch { get; set; } = 1;

        /// <summary>
        /// Once Play sets it, isPlaying stays true for good in this stub, while in Unity it turns
        /// false again when a clip that does not loop finishes.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(FormattableString.Invariant($"AudioSource {name} plays at pitch {pitch}"));
        }
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public float speed { get; set; } = 1;

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        /// <summary>
        /// A trigger is a bool that stays set until the animator consumes it.
        /// </summary>
        public void SetTrigger(string name)
        {
            bools[name] = true;
        }

        public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
        }

        public void Rebind()
        {
            bools.Clear();
            ints.Clear();
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These getters hand out the stored arrays themselves, so writing into an element changes
        /// the mesh, unlike Unity, whose vertices and colors getters return copies.
        /// </summary>
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public Color[] colors { get; set; } = new Color[0];

        internal Mesh Copy(string copyName) => new Mesh { name = copyName, vertices = (Vector3[])vertices.Clone(), colors = (Color[])colors.Clone() };
    }

    public class MeshFilter : Component
    {
        private Mesh own;

        public Mesh sharedMesh { get; set; }

        /// <summary>
        /// The first read gives this filter its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (own == null && sharedMesh != null)
                {
                    own = sharedMesh.Copy(sharedMesh.name);
                    sharedMesh = own;
                }
                return own;
            }
        }
    }

    public class SkinnedMeshRenderer : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Console.WriteLine("LoadScene " + sceneBuildIndex);
        }
    }
}
