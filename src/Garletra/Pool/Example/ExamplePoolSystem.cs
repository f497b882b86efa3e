/*
 * Demo that fills two object pools and then keeps spawning pooled copies of each prefab at random
 * places. Start warms each pool through ObjectPoolSystem.Warm, then starts one spawn coroutine per
 * PoolObjects entry. Each coroutine takes an object with ObjectPoolSystem.Get, places it, waits
 * its interval and starts a fresh copy of itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Garletra.Pool.Example
{
    public class ExamplePoolSystem : MonoBehaviour
    {
        [SerializeField] private PoolObjects m_CubePool;
        [SerializeField] private PoolObjects m_SpherePool;

        // Use this for initialization
        #region Methods Initialization

        private void Start()
        {
            ObjectPoolSystem.Warm(m_CubePool.Prefab, m_CubePool.WarmQuantity);
            ObjectPoolSystem.Warm(m_SpherePool.Prefab, m_SpherePool.WarmQuantity);

            StartCoroutine(WaitAndSpawn(m_CubePool.Prefab, m_CubePool.SpawnInterval, m_CubePool.SpawnRange));
            StartCoroutine(WaitAndSpawn(m_SpherePool.Prefab, m_SpherePool.SpawnInterval, m_SpherePool.SpawnRange));
        }

        #endregion

        #region Corotines

        private IEnumerator WaitAndSpawn(GameObject prefab, float time, Rect spawnRange)
        {
            GameObject objectFromPool = ObjectPoolSystem.Get(prefab);
            // x and y fall anywhere in spawnRange, so a Rect at (-5, -3) sized 10 by 6 gives x
            // from -5 to 5 and y from -3 to 3; z is a random depth from 0 to 10.
            objectFromPool.transform.position = new Vector3(spawnRange.x + Random.value * spawnRange.width, spawnRange.y + Random.value * spawnRange.height, Random.value * 10.0f);

            yield return new WaitForSeconds(time);

            // Each pass starts a new coroutine instead of looping, so one chain runs per prefab
            // until this GameObject is deactivated or destroyed.
            StartCoroutine(WaitAndSpawn(prefab, time, spawnRange));
        }

        #endregion
    }

    #region PoolObjects Class

    /// <summary>
    /// Inspector settings for one pooled prefab: how many to create up front, seconds between
    /// spawns, and the XY area that spawns fall in.
    /// </summary>
    [System.Serializable]
    public class PoolObjects
    {
        #region Fields

        [SerializeField] private GameObject m_Prefab; public GameObject Prefab { get { return m_Prefab; } }
        [SerializeField] private int m_WarmQuantity; public int WarmQuantity { get { return m_WarmQuantity; } }

        [SerializeField] private float m_SpawnInterval; public float SpawnInterval { get { return m_SpawnInterval; } }
        [SerializeField] private Rect m_SpawnRange; public Rect SpawnRange { get { return m_SpawnRange; } }

        #endregion
    }

    #endregion
}
