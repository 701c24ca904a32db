// Stand-in for the game engine (UnityEngine and its UI, EventSystems, SceneManagement, Events and
// SocialPlatforms namespaces): the components the scripts use, holding their state. No physics
// simulation, sound or drawing; a collider is a box around its transform that rays can hit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name = "Material") { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name = "Clip") { this.name = name; }
    }

    public class Camera : Behaviour { }

    public class Rigidbody : Component
    {
        public bool useGravity;
        public Vector3 velocity;
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1, volume = 1;
        public readonly List<AudioClip> playedClips = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => playedClips.Add(clip);
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => parameters.TryGetValue(id, out var v) && v;
        /// <summary>A trigger stays set, and reads as true through GetBool; nothing here consumes it.</summary>
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => parameters[id] = true;
    }

    public class Renderer : Component
    {
        Material[] slots = new Material[0];

        /// <summary>Reading gives a copy of the slots, as the engine does.</summary>
        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }

        public Material material
        {
            get => slots.Length > 0 ? slots[0] : null;
            set
            {
                if (slots.Length == 0) slots = new Material[1];
                slots[0] = value;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer { }
    public class MeshRenderer : Renderer { }

    /// <summary>Draws a UI graphic; its alpha follows the last fade over that fade's time.</summary>
    public class CanvasRenderer : Component
    {
        internal float from = 1, to = 1, start, duration;
        public float GetAlpha() => duration <= 0 ? to : Mathf.Lerp(from, to, (Time.time - start) / duration);
        public void SetAlpha(float alpha) { from = to = alpha; duration = 0; }
    }

    /// <summary>An axis-aligned box of size around the transform's position plus center.</summary>
    public class Collider : Component
    {
        public Vector3 center, size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance);

        /// <summary>The nearest active collider along the ray; one that holds the origin, on its surface too, is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var d = direction.normalized;
            float best = float.MaxValue;
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                var min = c.transform.position + c.center - c.size / 2;
                var max = min + c.size;
                float near = 0, far = float.MaxValue;
                bool inside = true;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z;
                    float v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                    float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    inside &= o >= lo && o <= hi;
                    if (Math.Abs(v) < 1e-9) { if (o < lo || o > hi) far = -1; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far || near > maxDistance || near >= best) continue;
                best = near;
                hit = new RaycastHit { collider = c, distance = near };
            }
            return hit.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal interface ILocalUser { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        /// <summary>As in the engine, a listener whose target object was destroyed is not called.</summary>
        public void Invoke() { foreach (var l in listeners.ToArray()) if (!(l.Target is Object o && o.destroyed)) l(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg) { foreach (var l in listeners.ToArray()) if (!(l.Target is Object o && o.destroyed)) l(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position, delta;
        public int pointerId;
        public Camera pressEventCamera;
    }
}

namespace UnityEngine
{
    /// <summary>A UI object's transform, with its rectangle in screen pixels.</summary>
    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) => rect.rect.Contains(screenPoint);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        /// <summary>The alpha it is drawn with now.</summary>
        public float alpha => canvasRenderer.GetAlpha();

        /// <summary>A fade from the alpha now to the given one over the duration; it replaces a fade still running.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var r = canvasRenderer;
            r.from = r.GetAlpha();
            r.to = alpha;
            r.start = Time.time;
            r.duration = duration;
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>A touch's click: only a shown, enabled and interactable button acts.</summary>
        public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (gameObject.activeInHierarchy && enabled && interactable) onClick.Invoke();
        }
    }

    public class Slider : Behaviour
    {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => current;
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
