// Stand-in for the game engine's runtime: Time, Screen, Physics.gravity and Debug.Log, and Host,
// the engine's own part that a program drives: it keeps the scene and runs one frame at a time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 960;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// The engine's part: the scene's objects and the frame loop. RunFrame runs Awake and Start
    /// where they are due, Update on every script of an active object (tweens included), the
    /// coroutines that may resume, and then removes what was destroyed during the frame.
    /// </summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static int frameCount;
        internal static double time;

        /// <summary>
        /// Empties the scene and sets the clock back to zero.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray())
            {
                o.MarkDestroyed();
            }
            objects.Clear();
            pendingDestroy.Clear();
            frameCount = 0;
            time = 0;
            Time.deltaTime = 0;
        }

        /// <summary>
        /// A game object kept out of the running scene, as the engine keeps a prefab asset: it is
        /// never updated, and Instantiate makes live copies of it.
        /// </summary>
        public static GameObject Prefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.asset = true;
            return prefab;
        }

        public static void RunFrame(float deltaTime)
        {
            frameCount++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject o in objects.ToArray())
            {
                if (o.activeInHierarchy)
                {
                    foreach (Component c in o.components.ToArray())
                    {
                        if (c is MonoBehaviour b)
                        {
                            behaviours.Add(b);
                        }
                    }
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Live(b))
                {
                    b.Awaken();
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Live(b) && !b.started)
                {
                    b.started = true;
                    b.CallIfPresent("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Live(b))
                {
                    b.CallIfPresent("Update");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (Live(b))
                {
                    b.StepCoroutines();
                }
            }
            EndFrame();
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && b.gameObject.activeInHierarchy;
        }

        static void EndFrame()
        {
            foreach (Object o in pendingDestroy.ToArray())
            {
                if (o is GameObject go)
                {
                    go.transform.Detach();
                    go.MarkDestroyed();
                }
                else if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
            }
            pendingDestroy.Clear();
        }
    }
}
