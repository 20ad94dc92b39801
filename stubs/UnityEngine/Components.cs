// Stand-in for the engine's built-in components and assets: cameras with perspective and
// orthographic projection, box colliders hit by Physics.Raycast, animations that play their clips
// for their length, the animator, renderers and materials (no drawing: the renderer is not here),
// the immediate-mode GUI and the debug gizmos.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        float aspect { get { return (float)pixelWidth / pixelHeight; } }
        float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(l.z);
            return new Vector3((l.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (l.y / h + 1f) * 0.5f * pixelHeight, l.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float h = HalfHeight(s.z);
            Vector3 l = new Vector3((s.x / pixelWidth * 2f - 1f) * h * aspect, (s.y / pixelHeight * 2f - 1f) * h, s.z);
            return transform.position + transform.rotation * l;
        }

        public Ray ScreenPointToRay(Vector3 s)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane));
            Vector3 dir = orthographic ? transform.forward : ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)) - ScreenToWorldPoint(new Vector3(s.x, s.y, 0.5f));
            return new Ray(near, dir);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Ray ray, out float distance)
        {
            // The ray in the box's own space; a distance along it stays a world distance.
            Vector3 s = transform.lossyScale;
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 o = inv * (ray.origin - transform.position), d = inv * ray.direction;
            o = new Vector3(o.x / s.x, o.y / s.y, o.z / s.z) - center;
            d = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9) { if (oo[i] < -half[i] || oo[i] > half[i]) { distance = 0; return false; } continue; }
                float t1 = (-half[i] - oo[i]) / dd[i], t2 = (half[i] - oo[i]) / dd[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A ray that starts inside the box counts as a hit at the distance where it leaves
            // (tmin is negative, so tmax is used), where Unity's Raycast does not detect a
            // collider that holds the ray's origin.
            distance = tmin >= 0 ? tmin : tmax;
            return tmax >= tmin && tmax >= 0;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                float d;
                if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0 || !c.Intersect(ray, out d) || d > maxDistance) continue;
                if (any && d >= hitInfo.distance) continue;
                any = true;
                hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
            }
            return any;
        }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        /// <summary>
        /// time is only an offset added in Running; it never advances as the clip plays, unlike
        /// Unity's AnimationState.time.
        /// </summary>
        public float length, speed = 1f, time;
        internal bool m_Playing;
        internal float m_StartTime;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        /// <summary>The clips this animation holds, each played by its name.</summary>
        public AnimationClip[] clips = new AnimationClip[0];
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        readonly Queue<string> m_Queue = new Queue<string>();

        public AnimationState this[string name] { get { return State(name); } }

        AnimationState State(string name)
        {
            AnimationState s;
            if (m_States.TryGetValue(name, out s)) return s;
            AnimationClip c = clips.Concat(new[] { clip }).FirstOrDefault(x => x != null && x.name == name);
            if (c == null) return null;
            s = new AnimationState { name = name, length = c.length };
            m_States[name] = s;
            return s;
        }

        bool Running(AnimationState s)
        {
            if (!s.m_Playing) return false;
            if ((Time.time - s.m_StartTime) * s.speed + s.time < s.length) return true;
            s.m_Playing = false;
            // A queued clip starts only when isPlaying or IsPlaying is read after the current clip
            // has ended, and it is timed from that read, where Unity starts it by itself as the
            // clip ends.
            if (m_Queue.Count > 0) Play(m_Queue.Dequeue());
            return s.m_Playing;
        }

        public bool Play(string name)
        {
            AnimationState s = State(name);
            if (s == null) { Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!"); return false; }
            foreach (AnimationState o in m_States.Values) o.m_Playing = false;
            s.m_Playing = true;
            s.m_StartTime = Time.time;
            return true;
        }
        public void PlayQueued(string name) { if (isPlaying) m_Queue.Enqueue(name); else Play(name); }
        /// <summary>
        /// No blend: fadeLength is ignored and the clip starts at once, where Unity fades over
        /// fadeLength seconds.
        /// </summary>
        public void CrossFade(string name, float fadeLength) { Play(name); }
        public void Stop() { foreach (AnimationState s in m_States.Values) s.m_Playing = false; m_Queue.Clear(); }
        public bool isPlaying { get { return m_States.Values.ToList().Any(Running); } }
        public bool IsPlaying(string name) { AnimationState s; return m_States.TryGetValue(name, out s) && Running(s); }
    }

    public class Animator : Behaviour
    {
        /// <summary>The hash of the state last played on the base layer.</summary>
        public int m_StateHash;
        /// <summary>
        /// Only the hash is stored and no state machine runs, unlike Unity's Animator.Play.
        /// </summary>
        public void Play(int stateNameHash) { m_StateHash = stateNameHash; }
    }

    public class Shader : Object { }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class TextAsset : Object { public string text = ""; }

    public class Material : Object
    {
        public Color color = Color.white;
        public int renderQueue = 2000;
        public Shader shader;
        internal virtual Material Copy() { return new Material { name = name + " (Instance)", color = color, renderQueue = renderQueue, shader = shader }; }
    }

    public enum ProceduralPropertyType { Float, Color3, Color4 }

    public class ProceduralPropertyDescription
    {
        public string name;
        public ProceduralPropertyType type;
    }

    /// <summary>A procedural material: named colour and number inputs, colours first, and a count of texture rebuilds.</summary>
    public class ProceduralMaterial : Material
    {
        public string[] m_ColorProperties = new string[0];
        public string[] m_FloatProperties = new string[0];
        public int m_RebuildCount;
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public ProceduralPropertyDescription[] GetProceduralPropertyDescriptions()
        {
            return m_ColorProperties.Select(n => new ProceduralPropertyDescription { name = n, type = ProceduralPropertyType.Color4 })
                .Concat(m_FloatProperties.Select(n => new ProceduralPropertyDescription { name = n, type = ProceduralPropertyType.Float })).ToArray();
        }
        /// <summary>
        /// An input that was never set gives white here, where Unity returns the material's current
        /// value.
        /// </summary>
        public Color GetProceduralColor(string inputName) { Color c; return m_Colors.TryGetValue(inputName, out c) ? c : Color.white; }
        public void SetProceduralColor(string inputName, Color value) { m_Colors[inputName] = value; }
        /// <summary>
        /// Only counts the calls and generates no texture, where Unity regenerates the textures.
        /// </summary>
        public void RebuildTextures() { m_RebuildCount++; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        bool m_Instanced;
        public Material material
        {
            get
            {
                if (!m_Instanced) { sharedMaterial = sharedMaterial != null ? sharedMaterial.Copy() : new Material(); m_Instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class GUIContent
    {
        public string text;
        public GUIContent(string text) { this.text = text; }
    }

    /// <summary>The immediate-mode GUI: a button is true when the host clicked inside its rectangle
    /// in this frame, a slider takes the value at the clicked point.</summary>
    public static class GUI
    {
        public static bool Button(Rect position, GUIContent content)
        {
            return Engine.s_GuiClick.HasValue && position.Contains(Engine.s_GuiClick.Value);
        }
        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
        {
            if (!Engine.s_GuiClick.HasValue || !position.Contains(Engine.s_GuiClick.Value)) return value;
            return leftValue + (Engine.s_GuiClick.Value.x - position.x) / position.width * (rightValue - leftValue);
        }
        public static void Label(Rect position, GUIContent content) { Engine.GuiLabels.Add(content.text); }
    }

    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
