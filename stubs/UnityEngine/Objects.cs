// Stand-in for the Unity engine (UnityEngine): objects, components, the camera, sound, animation and 2D physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, since the argument is cast; Unity also copies
            // components and other objects.
            var source = ((GameObject)original).transform;
            return Instantiate(original, source.position, source.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)");
            copy.components.Clear();
            // Only this object's own components are copied, field by field, so its children are
            // left behind and reference fields stay shared; Unity copies the whole hierarchy.
            foreach (var c in source.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            copy.transform.parent = null;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(source.activeSelf);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            ((GameObject)obj).destroyed = true;
            Engine.Objects.Remove((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public Collider2D collider2D => GetComponent<Collider2D>();
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => Engine.Objects
            .Where(o => o.activeInHierarchy && o.transform.IsUnder(transform))
            .SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        Transform _parent;

        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent = value;
                position = world;
            }
        }

        public Vector3 position
        {
            get
            {
                if (_parent == null)
                    return localPosition;
                var s = _parent.localScale;
                return _parent.position + new Vector3(localPosition.x * s.x, localPosition.y * s.y, localPosition.z * s.z);
            }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                var s = _parent.localScale;
                var offset = value - _parent.position;
                localPosition = new Vector3(offset.x / s.x, offset.y / s.y, offset.z / s.z);
            }
        }

        internal bool IsUnder(Transform ancestor) => this == ancestor || (_parent != null && _parent.IsUnder(ancestor));

        /// <summary>
        /// Returns the direction unchanged here; Unity rotates it by the transform's rotation.
        /// </summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class GUITexture : Behaviour
    {
        public Texture2D texture;
        public Rect pixelInset;
        /// <summary>
        /// Tests pixelInset alone here; Unity also offsets the rect by the object's position on
        /// screen.
        /// </summary>
        public bool HitTest(Vector3 screenPosition) => enabled && pixelInset.Contains(screenPosition);
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Engine.Log("sound played: " + clip.name);
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// Takes the first enabled camera on any active object; Unity's Camera.main looks for the
        /// MainCamera tag.
        /// </summary>
        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var offset = (position - transform.position) * (Screen.height / 2f / orthographicSize);
            return new Vector3(offset.x + Screen.width / 2f, offset.y + Screen.height / 2f, offset.z);
        }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1), offset;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled box the ray enters within distance; a box that holds the origin is not hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            // Unity by default does report a collider that contains the origin, at distance zero.
            direction = direction.normalized;
            var hit = new RaycastHit2D { distance = float.MaxValue };
            foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
                foreach (var box in o.components.OfType<BoxCollider2D>().Where(b => b.enabled))
                {
                    var centre = (Vector2)o.transform.position + box.offset;
                    float entry = float.NegativeInfinity, exit = float.PositiveInfinity;
                    if (Cross(origin.x, direction.x, centre.x, box.size.x / 2, ref entry, ref exit)
                        && Cross(origin.y, direction.y, centre.y, box.size.y / 2, ref entry, ref exit)
                        && entry >= 0 && entry <= exit && entry <= distance && entry < hit.distance)
                        hit = new RaycastHit2D { collider = box, point = origin + direction * entry, distance = entry };
                }
            return hit;
        }

        static bool Cross(float origin, float direction, float centre, float half, ref float entry, ref float exit)
        {
            if (direction == 0)
                return Math.Abs(origin - centre) <= half;
            float near = (centre - half - origin) / direction, far = (centre + half - origin) / direction;
            entry = Math.Max(entry, Math.Min(near, far));
            exit = Math.Min(exit, Math.Max(near, far));
            return true;
        }
    }
}
