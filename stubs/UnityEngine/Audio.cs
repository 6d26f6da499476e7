// Stand-in for Unity's audio and particles: nothing is heard or drawn; an AudioSource and a ParticleSystem
// keep their playing state and the values the game sets, and an AssetBundle serves the prefabs the host
// side registered under its name.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void Clear() { }
    }

    public class AssetBundle : Object
    {
        /// <summary>The bundle of that name when the host side registered assets in it, else null.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            foreach (string key in EngineHost.Assets.Keys)
                if (key.StartsWith(path + "/")) return new AssetBundle { name = path };
            return null;
        }

        public Object LoadAsset(string name, System.Type type)
        {
            Object asset;
            return EngineHost.Assets.TryGetValue(this.name + "/" + name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
        }
    }
}
