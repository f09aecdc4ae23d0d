// Stand-in for the Unity engine's built-in components: rendering that draws nothing, legacy Animation with simple
// clips, audio that prints, the orthographic camera, and 2D box colliders with Physics2D.Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material material = new Material();

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(Abs(transform.lossyScale), new Vector3(1, 1, 0))); }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        internal override void CopyFrom(Component origen, Dictionary<Object, Object> copias)
        {
            base.CopyFrom(origen, copias);
            material = new Material { color = ((Renderer)origen).material.color };
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's size times the world scale, centred on the object.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 tamanio = sprite == null ? Vector3.zero : sprite.bounds.size;
                return new Bounds(transform.position, Vector3.Scale(Abs(transform.lossyScale), tamanio));
            }
        }
    }

    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public float pixelsPerUnit = 100;

        public Bounds bounds
        {
            get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); }
        }

        /// <summary>
        /// The pivot is ignored, so the sprite's bounds stay centred on the object; in Unity the
        /// pivot shifts the bounds' centre.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
        public Color color = Color.white;
    }

    /// <summary>Screen-space text: its transform's x and y are viewport coordinates.</summary>
    public class GUIText : Behaviour
    {
        public string text = "";
        public int fontSize;
    }

    public class AnimationClip : Object
    {
        public float length;

        /// <summary>What the clip moves, from its time 0 to its time 1; null leaves that value alone.</summary>
        public Vector3? fromPosition, toPosition, fromScale, toScale;

        /// <summary>Animation events: methods sent to the object when a play ends at that end of the clip.</summary>
        public string eventAtStart, eventAtEnd;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        internal AnimationClip clip;
        internal bool playing;
        public float time;
        public float speed = 1;

        public string name { get { return clip.name; } }
        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return time / clip.length; }
            set { time = value * clip.length; }
        }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        /// <summary>
        /// The name argument is ignored, so the state is found by the clip's own name; Unity finds
        /// the state under the name given here.
        /// </summary>
        public void AddClip(AnimationClip clip, string nombre)
        {
            states.Add(new AnimationState { clip = clip });
        }

        public AnimationState this[string nombre]
        {
            get { return states.FirstOrDefault(s => s.name == nombre); }
        }

        public bool isPlaying { get { return states.Any(s => s.playing); } }

        public bool IsPlaying(string nombre) { return states.Any(s => s.playing && s.name == nombre); }

        public bool Play() { return states.Count > 0 && Play(states[0].name); }

        /// <summary>Plays from the state's current time at its current speed, stopping the other clips.</summary>
        public bool Play(string nombre)
        {
            AnimationState estado = this[nombre];
            if (estado == null) return false;
            foreach (AnimationState s in states) s.playing = s == estado;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states) s.playing = false;
        }

        /// <summary>A play that reaches its end stops, rewinds its time and keeps its last pose.</summary>
        internal void Advance(float delta)
        {
            foreach (AnimationState s in states.Where(s => s.playing).ToArray())
            {
                s.time += delta * s.speed;
                bool alFinal = s.speed > 0 && s.time >= s.length;
                bool alInicio = s.speed < 0 && s.time <= 0;
                Pose(s.clip, alFinal ? 1 : (alInicio ? 0 : s.normalizedTime));
                if (!alFinal && !alInicio) continue;
                s.playing = false;
                s.time = 0;
                string evento = alFinal ? s.clip.eventAtEnd : s.clip.eventAtStart;
                if (evento != null) gameObject.SendMessage(evento);
            }
        }

        void Pose(AnimationClip clip, float t)
        {
            if (clip.fromPosition.HasValue) transform.localPosition = Vector3.Lerp(clip.fromPosition.Value, clip.toPosition.Value, t);
            if (clip.fromScale.HasValue) transform.localScale = Vector3.Lerp(clip.fromScale.Value, clip.toScale.Value, t);
        }

        internal override void CopyFrom(Component origen, Dictionary<Object, Object> copias)
        {
            enabled = ((Animation)origen).enabled;
            foreach (AnimationState s in ((Animation)origen).states) AddClip(s.clip, s.name);
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Only the name is kept: no samples, channels or frequency are stored, unlike Unity, where
        /// the clip is made with that length and format.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays nothing: prints the music that starts and stops and the sounds played.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool sonando;

        public bool isPlaying { get { return sonando; } }

        public void Play()
        {
            sonando = true;
            Console.WriteLine("[Audio] music plays: " + NameOf(clip));
        }

        public void Stop()
        {
            if (sonando) Console.WriteLine("[Audio] music stops: " + NameOf(clip));
            sonando = false;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            Console.WriteLine("[Audio] sound: " + NameOf(clip));
        }

        static string NameOf(AudioClip clip) { return clip == null ? "(none)" : clip.name; }
    }

    /// <summary>An orthographic camera; the screen is Screen.width by Screen.height pixels.</summary>
    public class Camera : Behaviour
    {
        static Camera principal;
        public float orthographicSize = 5;
        public bool orthographic = true;

        public static Camera main
        {
            get
            {
                if (principal == null || !principal.gameObject.activeInHierarchy)
                    principal = Engine.ActiveComponents<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
                return principal;
            }
        }

        internal float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(((p.x - c.x) / halfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward); }

        /// <summary>Whether a box lies (partly) inside what the camera shows.</summary>
        internal bool Sees(Bounds b)
        {
            Vector3 c = transform.position;
            return b.max.x > c.x - halfWidth && b.min.x < c.x + halfWidth && b.max.y > c.y - orthographicSize && b.min.y < c.y + orthographicSize;
        }
    }

    public class Collider2D : Behaviour
    {
        /// <summary>The object's renderer bounds, or one unit times the world scale without a renderer.</summary>
        public Bounds bounds
        {
            // The box comes from the renderer or the scale, not from a collider size or offset of
            // its own as in Unity.
            get
            {
                Renderer r = gameObject.renderer;
                if (r != null) return r.bounds;
                return new Bounds(transform.position, Vector3.Scale(Renderer.Abs(transform.lossyScale), new Vector3(1, 1, 0)));
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        }

        /// <summary>The enabled collider whose box holds the point: the nearest the camera (lowest z) first, among
        /// equals the newest.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Direction and distance are ignored: only colliders holding the origin point count,
            // while Unity casts along the direction and returns the first collider the ray meets
            // within the distance.
            Collider2D hit = Engine.ActiveComponents<Collider2D>()
                .Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0)
                .Where(c => { Bounds b = c.bounds; return b.size.x > 0 && b.size.y > 0 && b.Contains2D(origin); })
                .OrderBy(c => c.transform.position.z).ThenByDescending(c => c.gameObject.id)
                .FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }
    }

    public struct LayerMask
    {
        static readonly string[] nombres = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Aviso" };

        public static int NameToLayer(string nombre) { return Array.IndexOf(nombres, nombre); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
