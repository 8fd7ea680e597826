// Stand-in for the game engine's UnityEngine.Object, the base of every scene object and asset.
// Instantiate copies a whole object tree; Destroy takes effect at the end of the frame, after which
// the object compares equal to null and converts to false, as the engine's objects do.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        /// <summary>
        /// Copies a game object with its children and components. Field values are copied, and
        /// references to objects inside the copied tree are pointed at their copies.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = ((GameObject)original).CloneTree(copies, null);
            foreach (Object o in copies.Values)
            {
                if (o is Component component && !(o is Transform))
                {
                    component.RemapFields(copies);
                }
            }
            copy.AwakeTree();
            return copy;
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                Host.pendingDestroy.Add(obj);
            }
        }

        internal static MethodInfo FindMethod(System.Type type, string methodName)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1)
                    {
                        return m;
                    }
                }
            }
            return null;
        }
    }
}
