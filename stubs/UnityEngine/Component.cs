// Stand-in for the game engine's Component, Behaviour and MonoBehaviour: scripts on a game object,
// with Awake, Start and Update called by the frame loop (see Host) and coroutines that resume after
// `null` (the next frame), after a WaitForSeconds has elapsed, or after a WWW has finished.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            // MemberwiseClone copies reference fields as they are, so a list or dictionary field
            // is shared by the original and the copy. Unity's Instantiate gives a copy its own
            // serialized lists.
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal void RemapFields(Dictionary<Object, Object> copies)
        {
            for (Type type = GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(this) is Object value && copies.TryGetValue(value, out Object copy))
                    {
                        field.SetValue(this, copy);
                    }
                }
            }
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override Component CloneFor(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CloneFor(owner);
            copy.awoken = false;
            copy.started = false;
            copy.coroutines = new List<Coroutine>();
            return copy;
        }

        /// <summary>
        /// Starts a coroutine by method name; private methods are found too.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)Invoke(method, null));
        }

        /// <summary>
        /// Runs the routine at once up to its first yield, then resumes it from the frame loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        internal void Awaken()
        {
            if (awoken)
            {
                return;
            }
            awoken = true;
            CallIfPresent("Awake");
        }

        internal void CallIfPresent(string methodName)
        {
            MethodInfo method = FindMethod(GetType(), methodName);
            if (method != null && method.GetParameters().Length == 0)
            {
                Invoke(method, null);
            }
        }

        internal object Invoke(MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A game object that goes inactive keeps its coroutines here, and they resume once
                // the object is active again; Unity stops them on deactivation.
                if (destroyed || !gameObject.activeInHierarchy)
                {
                    return;
                }
                if (coroutine.Ready())
                {
                    coroutine.Step();
                }
            }
            coroutines.RemoveAll(c => c.done);
        }
    }

    public class Coroutine
    {
        readonly IEnumerator routine;
        object waitingFor;
        double resumeAt;
        int yieldFrame;
        internal bool done;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal void Step()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            waitingFor = routine.Current;
            yieldFrame = Host.frameCount;
            if (waitingFor is WaitForSeconds wait)
            {
                resumeAt = Host.time + wait.seconds;
            }
        }

        internal bool Ready()
        {
            if (done || Host.frameCount <= yieldFrame)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Host.time >= resumeAt - 1e-5;
            }
            if (waitingFor is WWW www)
            {
                return www.isDone;
            }
            // Any other yielded value, including a Coroutine from StartCoroutine, resumes on the
            // next frame; Unity waits for a yielded coroutine to finish.
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type type;

        public RequireComponent(Type requiredComponent)
        {
            type = requiredComponent;
        }
    }
}
