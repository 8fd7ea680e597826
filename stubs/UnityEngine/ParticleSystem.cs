// Stand-in for the game engine's ParticleSystem, reduced to its lifetime: a system emits for its
// duration from the moment it wakes, and each particle lives its start lifetime after it is emitted.
namespace UnityEngine
{
    public class ParticleSystem : MonoBehaviour
    {
        public float duration = 5f;
        public float startLifetime = 5f;
        public bool loop = true;
        double startTime;

        void Awake()
        {
            startTime = Host.time;
        }

        /// <summary>
        /// A looping system stays alive; otherwise it is alive until its last particle, emitted at
        /// the end of its duration, has lived its lifetime. withChildren counts child systems too.
        /// </summary>
        public bool IsAlive(bool withChildren)
        {
            if (loop || Host.time - startTime < duration + startLifetime)
            {
                return true;
            }
            if (withChildren)
            {
                foreach (Transform child in transform.children)
                {
                    foreach (Component c in child.gameObject.components)
                    {
                        if (c is ParticleSystem system && !c.destroyed && system.IsAlive(true))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
