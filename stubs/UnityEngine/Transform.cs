// Stand-in for the game engine's Transform: position, rotation and scale of a game object, local to
// its parent, and the parent/child tree. The matrix work is done by System.Numerics.
using System;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        N.Quaternion localRotation = N.Quaternion.Identity;

        internal Transform()
        {
        }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        /// <summary>
        /// Setting the parent keeps the object's world position and rotation, as the engine does.
        /// </summary>
        public Transform parent
        {
            get { return _parent; }
            set
            {
                Vector3 worldPosition = position;
                N.Quaternion worldRotation = rotation;
                if (_parent != null)
                {
                    _parent.children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.children.Add(this);
                }
                // Only the world position and rotation are restored; localScale is left as it was.
                // Under a scaled parent the world scale therefore changes, unlike Unity, whose
                // parent setter also keeps the world scale.
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        N.Matrix4x4 LocalToWorld()
        {
            N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.ToNumerics())
                * N.Matrix4x4.CreateFromQuaternion(localRotation)
                * N.Matrix4x4.CreateTranslation(localPosition.ToNumerics());
            return _parent == null ? local : local * _parent.LocalToWorld();
        }

        public Vector3 position
        {
            get { return Vector3.FromNumerics(LocalToWorld().Translation); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                N.Matrix4x4 inverse;
                if (N.Matrix4x4.Invert(_parent.LocalToWorld(), out inverse))
                {
                    localPosition = Vector3.FromNumerics(N.Vector3.Transform(value.ToNumerics(), inverse));
                }
            }
        }

        /// <summary>
        /// In this stub the world rotation is private and is a System.Numerics quaternion, so
        /// scripts can reach it only through eulerAngles. In Unity, Transform.rotation is a public
        /// UnityEngine.Quaternion.
        /// </summary>
        N.Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : N.Quaternion.Inverse(_parent.rotation) * value; }
        }

        /// <summary>
        /// World rotation as angles in degrees, from 0 to 360, applied around z, then x, then y.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return ToEuler(rotation); }
            set { rotation = FromEuler(value); }
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * FromEuler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            N.Quaternion turn = N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.ToNumerics()), angle * Mathf.Deg2Rad);
            position = point + Vector3.FromNumerics(N.Vector3.Transform((position - point).ToNumerics(), turn));
            rotation = turn * rotation;
        }

        /// <summary>
        /// Moves along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + Vector3.FromNumerics(N.Vector3.Transform(translation.ToNumerics(), rotation));
        }

        /// <summary>
        /// Finds a child by name, or by a path of names separated by '/'.
        /// </summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.Find(c => c.gameObject.name == part && !c.destroyed);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        internal void CopyLocal(Transform source, Transform newParent)
        {
            _parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            localPosition = source.localPosition;
            localRotation = source.localRotation;
            localScale = source.localScale;
        }

        internal void Detach()
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent = null;
            }
        }

        static N.Quaternion FromEuler(Vector3 e)
        {
            return N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);
        }

        static Vector3 ToEuler(N.Quaternion q)
        {
            N.Vector3 right = N.Vector3.Transform(N.Vector3.UnitX, q);
            N.Vector3 up = N.Vector3.Transform(N.Vector3.UnitY, q);
            N.Vector3 forward = N.Vector3.Transform(N.Vector3.UnitZ, q);
            float sinX = Math.Clamp(-forward.Y, -1f, 1f);
            float x = MathF.Asin(sinX);
            float y, z;
            if (MathF.Abs(sinX) < 0.9999f)
            {
                y = MathF.Atan2(forward.X, forward.Z);
                z = MathF.Atan2(right.Y, up.Y);
            }
            else
            {
                y = MathF.Atan2(-right.Z, right.X);
                z = 0;
            }
            return new Vector3(Degrees(x), Degrees(y), Degrees(z));
        }

        static float Degrees(float radians)
        {
            float d = radians * Mathf.Rad2Deg % 360f;
            if (d < 0)
            {
                d += 360f;
            }
            return d >= 360f - 1e-4f ? 0f : d + 0f;
        }
    }
}
