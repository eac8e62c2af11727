// Stand-in for the Unity engine (headless, draws nothing): objects, components and the transform
// hierarchy. A destroyed object compares equal to null, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// Compares references only, so a destroyed object does not Equals null here; Unity's
        /// Equals treats it as null, just as == does.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>
        /// Copies the object with its children and components into the active scene. References
        /// inside the copied hierarchy point at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = original.CloneTree(null, map);
            clone.name = original.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Value is not Component c) continue;
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy))
                            f.SetValue(c, copy);
            }
            Engine.Register(clone);
            return clone;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            // Only a GameObject is queued for destruction; a component or any other object passed
            // here is ignored, while Unity destroys it.
            if (obj is GameObject go) Engine.destroys.Add((go, Engine.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        bool active = true;

        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>A RectTransform among the types replaces the plain Transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            // Of the listed types, only RectTransform is used; Unity would also add each listed
            // component.
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.Register(this);
        }

        GameObject(string name, Transform t)
        {
            this.name = name;
            transform = t;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        /// <summary>The object itself first, then its active descendants.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found, true);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool self)
        {
            if (!self && !active) return;
            foreach (var c in components)
                if (c is T t) found.Add(t);
            foreach (var child in transform.children)
                child.gameObject.Collect(found, false);
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (!inScene) return;
            if (!was && activeInHierarchy) Engine.Activate(this);
            else if (was && !activeInHierarchy) Engine.StopCoroutines(this);
        }

        /// <summary>Active objects only.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole; Unity also accepts a path with slashes.
            foreach (var go in Engine.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal IEnumerable<GameObject> Tree()
        {
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var go in child.gameObject.Tree())
                    yield return go;
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var t = (Transform)transform.Clone();
            var copy = new GameObject(name, t) { active = active, layer = layer };
            map[this] = copy;
            map[transform] = t;
            t.gameObject = copy;
            t.parentTransform = parent;
            t.children = new List<Transform>();
            copy.components.Add(t);
            foreach (var c in components)
            {
                if (c == transform) continue;
                var cc = c.Clone();
                map[c] = cc;
                copy.Attach(cc);
            }
            foreach (var child in transform.children)
                t.children.Add(child.gameObject.CloneTree(t, map).transform);
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal Component Clone()
        {
            var c = (Component)MemberwiseClone();
            c.awoken = c.started = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                // Only OnEnable is sent; turning a script off sends no OnDisable here, unlike
                // Unity.
                if (!was && value && awoken && this is MonoBehaviour mb && gameObject.activeInHierarchy)
                    Engine.Send(mb, "OnEnable");
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            // The parent's scale is left out of the world position here, while Unity's world
            // position includes it.
            get => parent is null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent is null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

        public Transform GetChild(int index) => children[index];

        /// <summary>Direct children only, active or not.</summary>
        public Transform Find(string n)
        {
            // A path with slashes is not followed, unlike Unity's Transform.Find.
            foreach (var child in children)
                if (child.name == n) return child;
            return null;
        }

        public int GetSiblingIndex() => parent is null ? 0 : parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (parent is null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Min(index, parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        /// <summary>
        /// The size always equals sizeDelta; in Unity that holds only when the anchors meet.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }
}
