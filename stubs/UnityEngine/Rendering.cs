// Stand-in for Unity's camera, renderers, materials, particles, canvas and audio: they hold their
// state (enabled, sprite, colour, textures, playing, clip, volume) and draw or sound nothing. An
// AudioSource's Play logs the clip so that a run can be read. The camera is orthographic, looking
// along +z, and projects points for a phone screen in portrait.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// The screen is a fixed portrait size here and its fields can be assigned. Unity reports
        /// the real display size, and its width and height are read-only.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5;

        public static Camera main => Engine.Scene.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        private float HalfWidth => orthographicSize * Screen.width / Screen.height;

        /// <summary>
        /// The projection ignores the camera's rotation and its orthographic flag, so it is always
        /// an axis-aligned orthographic projection. Unity applies the camera's rotation and uses a
        /// perspective projection when orthographic is false.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / (2 * HalfWidth) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / Screen.width - 0.5f) * 2 * HalfWidth, (position.y / Screen.height - 0.5f) * 2 * orthographicSize, position.z);
    }

    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Color color = Color.white;

        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        public Material material { get => materials[0]; set => materials[0] = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Clear() { }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private bool playing;
        private float endTime;

        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public int timeSamples;

        public bool isPlaying => playing && clip != null && (loop || Time.time < endTime);

        public void Play()
        {
            playing = true;
            endTime = Time.time + (clip != null ? clip.length : 0);
            Debug.Log($"[audio] {name} plays {(clip != null ? clip.name : "nothing")}{(volume == 0 ? " (muted)" : "")}");
        }

        public void Stop() => playing = false;
    }
}
