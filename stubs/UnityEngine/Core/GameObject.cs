// Stand-in for Unity's UnityEngine.GameObject (no engine here): components, tag, activity, lookups by name and tag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>(); // components[0] is the Transform
        internal Transform ownTransform;
        internal readonly bool isAsset;  // made while Engine.RegisterAssets runs: never live
        internal bool dying;             // being destroyed now

        public GameObject(string name) : this(name, typeof(Transform)) { }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            isAsset = Engine.buildingAssets;
            ownTransform = (Transform)Activator.CreateInstance(transformType, true);
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            if (!isAsset) Engine.live.Add(this);
        }

        internal bool IsLive { get { return !isAsset && !destroyed; } }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return ownTransform; } }
        /// <summary>
        /// Any string can be set as the tag here, while Unity throws a UnityException when the tag
        /// is not defined in the Tag Manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (ownTransform.parentT == null || ownTransform.parentT.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            Engine.ActivityChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, keeping its pose, parent and children.
                Transform old = ownTransform;
                t.localPos = old.localPos; t.localRot = old.localRot; t.localScl = old.localScl;
                t.parentT = old.parentT;
                if (t.parentT != null) t.parentT.children[t.parentT.children.IndexOf(old)] = t;
                t.children.AddRange(old.children);
                foreach (Transform child in t.children) child.parentT = t;
                old.children.Clear();
                old.destroyed = true;
                components[0] = ownTransform = t;
                return t;
            }
            components.Add(c);
            Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T found) return found;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components) if (c is T t) found.Add(t);
            return found.ToArray();
        }

        // This object and its children, depth first (inactive ones only if asked).
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        private void CollectInChildren<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            found.AddRange(GetComponents<T>());
            foreach (Transform child in ownTransform.children) child.gameObject.CollectInChildren(found, includeInactive);
        }

        // This object first, then its children depth first; only active objects count.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in ownTransform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        // This object first, then its parents; only active objects count.
        public T GetComponentInParent<T>()
        {
            for (Transform t = ownTransform; t != null; t = t.parentT)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }

        // The first live, active object with that name, or with that path ("a/b": b under a; "/a/b": a is a root).
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.live)
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.ownTransform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parentT; i--; }
                if (i < 0 && (!name.StartsWith("/") || t == null)) return go;
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var found = new List<GameObject>();
            foreach (GameObject go in Engine.live) if (go.tag == tag && go.activeInHierarchy) found.Add(go);
            return found.ToArray();
        }
    }
}
