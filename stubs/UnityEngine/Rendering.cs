// Stand-in for Unity's rendering, audio and legacy animation: sprites, renderers, cameras, audio
// sources and animations keep their state; nothing is drawn or heard.
using System;

namespace UnityEngine
{
    /// <summary>A blank sprite: 100 pixels square at 100 pixels per unit.</summary>
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 100, 100);
        public float pixelsPerUnit = 100f;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        /// <summary>Orthographic, unrotated: the screen's height spans 2 * orthographicSize around the camera.</summary>
        private float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            var c = transform.position;
            var origin = new Vector3(c.x + (s.x - Screen.width / 2f) / PixelsPerUnit, c.y + (s.y - Screen.height / 2f) / PixelsPerUnit, c.z + nearClipPlane);
            return new Ray(origin, transform.forward);
        }

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>()) if (c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public bool LoadAudioData() { return true; }
    }

    /// <summary>Keeps clip, volume and loop; Play marks it playing until Stop (one-shots are counted).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { lastOneShot = clip; }
        public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShot = clip; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    /// <summary>Legacy Animation: records the clip played (empty for the default clip) until Stop.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string playingClip { get; private set; }
        public bool Play() { return Play(""); }
        public bool Play(string animation) { playingClip = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }
}
