/*
 * Keeps one live component per type argument in a scene: the first to wake sets a shared mark and
 * runs OnAwake, and later ones log a warning and destroy themselves.
 */
using UnityEngine;

namespace Apex
{
    public class SingleInstanceComponent<T> : MonoBehaviour where T : MonoBehaviour
    {
        /// <summary>
        /// Static inside a generic class, so each closed type T has its own mark; zero means the
        /// slot is free.
        /// </summary>
        private static int _instanceMark;

        private void Awake()
        {
            if (_instanceMark > 0)
            {
                // try to remove duplicate
                Debug.LogWarning(System.String.Format("Removing superfluous {0} from scene.", typeof(T).Name));
                Destroy(this);
                return;
            }
            _instanceMark = 1;
            this.OnAwake();
        }

        protected virtual void OnDestroy()
        {
            _instanceMark = 0;
        }

        protected virtual void OnAwake()
        {
        }
    }
}
