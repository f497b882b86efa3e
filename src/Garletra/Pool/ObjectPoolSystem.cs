using System.Collections.Generic;
using UnityEngine;

namespace Garletra.Pool
{
    /// <summary>
    /// Pools are keyed by prefab. m_Active maps every object handed out by Get back to its prefab,
    /// so Put knows which queue it belongs to.
    /// </summary>
    public static class ObjectPoolSystem
    {
        // Store the pool objects and parameters
        private static readonly Dictionary<GameObject, Queue<GameObject>> m_Pool = new Dictionary<GameObject, Queue<GameObject>>();
        private static readonly Dictionary<GameObject, GameObject> m_Active = new Dictionary<GameObject, GameObject>();

        #region Methods

        /// <summary>
        /// Creates a specific number of objects for the pool
        /// </summary>
        /// <param name="prefab"> The prefab to be warmed</param>
        /// <param name="count"> The quantitiy to be instantiate and available to use """warm""" the pool</param>
        /// <returns>Returns the pool</returns>
        public static Queue<GameObject> Warm(GameObject prefab, int count)
        {
            // creates a key if it doesn't exist
            if (!m_Pool.TryGetValue(prefab, out var queue)) m_Pool.Add(prefab, queue = new Queue<GameObject>(count));

            // Tops the queue up to count rather than adding count more. With 3 queued and count 5,
            // only 2 are created; with 5 or more queued, none are.
            var existingObjectsInPool = queue.Count;
            for (var i = 0; i < count - existingObjectsInPool; i++)
            {
                // create new objects from the prefab
                var go = Object.Instantiate(prefab);
                // keep it inactive
                go.SetActive(false);
                queue.Enqueue(go);
            }

            return queue;
        }

        /// <summary>
        /// Get a game object from the pool
        /// </summary>
        /// <param name="prefab">The prefab to be retrieved from the pool</param>
        /// <returns>Returns an active object from the pool's prefab</returns>
        public static GameObject Get(GameObject prefab)
        {
            if (!prefab)
            {
                Debug.LogError("Prefab is null, can't instantiate");
                return null;
            }

            m_Pool.TryGetValue(prefab, out var queue);
            // Queued objects destroyed meanwhile, as by a scene change, are dropped, not handed out.
            while (queue != null && queue.Count > 0 && !queue.Peek()) queue.Dequeue();
            // An empty or unknown pool grows by one object, so Get never fails for a valid prefab.
            if (queue == null || queue.Count == 0)
            {
                Warm(prefab, 1);
                m_Pool.TryGetValue(prefab, out queue);
            }

            var go = queue.Dequeue();
            go.SetActive(true); //get the gameobject ready to be used
            // Recording the object here is what lets Put return it to its queue later.
            m_Active.Add(go, prefab);

            return go;
        }

        /// <summary>
        /// Push back an object to the pool
        /// </summary>
        /// <param name="go">the gameObject that has be sent back to the Pool</param>
        public static void Put(GameObject go)
        {
            if (!go)
            {
                Debug.LogError("No Game Object passed as parameter.");
                return;
            }

            // Only objects handed out by Get are pooled again. Any other object passed in is
            // destroyed.
            if (m_Active.TryGetValue(go, out var prefab))
            {
                // Deactivating first stops the object's behaviours before it is detached and
                // reset.
                go.SetActive(false); // make it inactive
                go.transform.SetParent(null);
                go.transform.localPosition = Vector3.zero;
                m_Active.Remove(go);

                // Every IDisposable behaviour on the object gets a chance to reset its state
                // before reuse.
                var gameObjectBehaviours = go.GetComponents<MonoBehaviour>();
                foreach (var behaviour in gameObjectBehaviours)
                {
                    if (behaviour is System.IDisposable dispose)
                    {
                        dispose.Dispose();
                    }
                }

                m_Pool[prefab].Enqueue(go);
            }
            else
            {
                Object.Destroy(go);
            }
        }

        /// <summary>
        /// Destroys all the objects and clears the pool
        /// </summary>
        public static void Clear()
        {
            // Destroys only the queued objects. Objects still in use are forgotten once m_Active
            // is cleared, so a later Put destroys them.
            foreach (var go in m_Pool.Keys) Clear(go);

            m_Pool.Clear();
            m_Active.Clear();
        }

        /// <summary>
        /// Destoy all the objects and clears them of the pool
        /// </summary>
        /// <param name="prefab">Prefab to be cleared</param>
        public static void Clear(GameObject prefab)
        {
            if (!prefab)
                return;

            if (!m_Pool.TryGetValue(prefab, out var queue))
                return;

            foreach (var obj in queue) Object.Destroy(obj);

            // The queue stays registered under its prefab, so Warm, Get and Put keep working
            // afterwards.
            queue.Clear();
        }

        #endregion
    }
}
