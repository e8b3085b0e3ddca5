// Stands in for Unity's animation, audio, particles, rendering and navigation: state holders, nothing
// drawn or heard. AudioSource.lastPlayed and the AudioClip(name, length) constructor are for the host.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new();
        readonly Dictionary<int, float> weights = new();
        string state;

        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// An unset name gives false here with no message; Unity logs a warning for a parameter the
        /// controller does not have.
        /// </summary>
        public bool GetBool(string name) => parameters.GetValueOrDefault(name) is true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.GetValueOrDefault(name) is float f ? f : 0;
        // A trigger is a bool parameter set true.
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetLayerWeight(int layerIndex, float weight) => weights[layerIndex] = weight;
        public float GetLayerWeight(int layerIndex) => weights.GetValueOrDefault(layerIndex, layerIndex == 0 ? 1 : 0);
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = layerIndex == 0 ? state : null };
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        /// <summary>
        /// Matches only the exact name last given to Play, and layers other than 0 never match;
        /// Unity's IsName also accepts the layer-qualified name.
        /// </summary>
        public bool IsName(string name) => state == name;
    }

    public class AudioClip : Object
    {
        public float length { get; }
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
        public float volume = 1;
        public AudioClip lastPlayed { get; private set; }
        public void PlayOneShot(AudioClip clip) => lastPlayed = clip;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;
        public Material(Material source = null)
        {
            if (source is null) return;
            name = source.name;
            color = source.color;
        }
    }

    // Each renderer gets its own copies of its materials on first use, as in Unity.
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats;
        public Material material => materials[0];
        public Material[] materials
        {
            get
            {
                mats ??= new[] { new Material() };
                if (mats.Any(m => m.owner != this)) mats = mats.Select(m => new Material(m) { owner = this }).ToArray();
                return mats;
            }
            set => mats = value;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class Mesh : Object { }
    public class Sprite : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Camera : Behaviour { }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour { }
}
