/*
 * Stand-in for the Unity engine: the renderer, camera, audio, animation and text components the
 * scripts use, and the blank sprites, clips and sprite atlases that stand in for the game's art.
 * They keep the state the scripts set; nothing is drawn or played.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor = Color.white, endColor = Color.white;
    }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class Camera : Behaviour
    {
        public static Camera[] allCameras => Engine.LiveObjects().SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
        public static Camera main => allCameras.FirstOrDefault(c => c.tag == "MainCamera");
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = clip != null;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public sealed class Animator : Behaviour { }

    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.U2D
{
    public sealed class SpriteAtlas : Object
    {
        readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        /// <summary>One blank sprite per name, named as asked.</summary>
        public Sprite GetSprite(string name)
        {
            if (!sprites.TryGetValue(name, out Sprite sprite)) sprites[name] = sprite = new Sprite { name = name };
            return sprite;
        }
    }
}
