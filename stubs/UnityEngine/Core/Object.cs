// Stand-in for Unity's UnityEngine.Object (no engine here): names, ids, Instantiate, Destroy and the "destroyed is null" comparisons.
namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        internal int id = ++nextId;
        private string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // A copy of the object (a GameObject with its whole tree, or a component's GameObject tree, giving the copied
        // component). References that point inside the copied tree are pointed at the copies. Awake runs inside.
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, (position, rotation));
        }

        // Destroyed at the end of the frame (or once `t` more game seconds have passed).
        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.QueueDestroy(obj, t);
        }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.id = ++nextId;
            return copy;
        }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }

        // As Unity: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null), bNull = ReferenceEquals(b, null);
            if (aNull && bNull) return true;
            if (aNull) return !Alive(b);
            if (bNull) return !Alive(a);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other == null ? !Alive(this) : ReferenceEquals(this, other); }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }
}
