// A plain stand-in for the Unity engine: bodies, colliders, raycasts, rendering data, animation, sound and the camera.
// No physics engine and no renderer: the host reports contacts with SendMessage.
namespace UnityEngine
{
    public enum ForceMode { Force, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { FreezePositionX = 1, FreezePositionZ = 2, FreezeRotation = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true, freezeRotation;
        public RigidbodyConstraints constraints;

        // Force acts over one frame, Impulse and VelocityChange at once; a kinematic body ignores forces.
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.VelocityChange ? force : force / mass * (mode == ForceMode.Force ? Time.deltaTime : 1);
        }

        public void MovePosition(Vector3 position) => transform.position = position;

        internal void Step()
        {
            if (isKinematic) return;
            if (useGravity) velocity.y -= 9.81f * Time.deltaTime;
            if (constraints.HasFlag(RigidbodyConstraints.FreezePositionX)) velocity.x = 0;
            if (constraints.HasFlag(RigidbodyConstraints.FreezePositionZ)) velocity.z = 0;
            transform.position += velocity * Time.deltaTime;
        }
    }

    public class Collider : Component { }

    public class MeshCollider : Collider { }

    public class CapsuleCollider : Collider { }

    public record Collision(GameObject gameObject);

    public struct RaycastHit
    {
        public Transform transform;
    }

    // Raycasts take each collider as a sphere of radius 0.5 around its object.
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                var o = c.transform.position - ray.origin;
                float along = Vector3.Dot(o, ray.direction), off = Vector3.Dot(o, o) - along * along;
                float d = along - MathF.Sqrt(0.25f - off);
                if (off <= 0.25f && d >= 0 && d <= maxDistance) { maxDistance = d; hit.transform = c.transform; }
            }
            return hit.transform != null;
        }
    }

    public class Material
    {
        readonly Dictionary<string, Color> colors;
        public Material(Material source = null) => colors = new(source?.colors ?? new());
        public Color GetColor(string name) => colors.GetValueOrDefault(name);
        public void SetColor(string name, Color color) => colors[name] = color;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials;
        Material[] instanced;

        // As in Unity, the first read gives this renderer its own copies of the shared materials.
        public Material[] materials => instanced ??= sharedMaterials.Select(m => new Material(m)).ToArray();
    }

    public class Animator : Component
    {
        // The animation events of the states, as a clip carries them: the function's name and its int.
        public readonly Dictionary<string, (string function, int value)> events = new();
        public readonly HashSet<string> triggers = new();
        readonly Dictionary<string, bool> bools = new();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            if (events.TryGetValue(name, out var e)) gameObject.SendMessage(e.function, e.value);
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays by printing a line and keeping what it played.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool playOnAwake = true, loop;
        public float volume = 1;
        public readonly List<AudioClip> played = new();
        float startsAt = float.MaxValue;
        public bool isPlaying => Time.time >= startsAt;

        public void PlayDelayed(float delay)
        {
            startsAt = Time.time + delay;
            Play(clip, $" after {delay} s{(loop ? ", looped" : "")}");
        }

        public void PlayOneShot(AudioClip c) => Play(c, "");

        void Play(AudioClip c, string how)
        {
            played.Add(c);
            Console.WriteLine($"{gameObject.name} plays {c.name}{how}");
        }
    }

    // A pinhole camera on an 800 x 600 screen, its centre along the camera's forward.
    public class Camera : Component
    {
        const float focal = 500, width = 800, height = 600;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 p)
        {
            var d = transform.rotation * new Vector3(p.x - width / 2, p.y - height / 2, focal);
            return new Ray(transform.position, d / d.magnitude);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new(width / 2 + l.x * focal / l.z, height / 2 + l.y * focal / l.z, l.z);
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Component { }
}
