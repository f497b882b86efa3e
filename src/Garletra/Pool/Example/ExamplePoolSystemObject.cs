/*
 * Pooled demo object that sends itself back to ObjectPoolSystem 0 to 4 seconds after each
 * activation, and logs when the pool disposes it.
 */
using UnityEngine;
using System.Collections;

namespace Garletra.Pool.Example
{
    public class ExamplePoolSystemObject : MonoBehaviour, System.IDisposable
    {
        #region Methods Initialization

        // Use this for initialization
        private void OnEnable()
        {
            StartCoroutine(WaitAndDestroy());
        }

        private void OnDisable()
        {
            // Cancels a pending return when the object is disabled by something other than the
            // pool.
            StopAllCoroutines();
        }

        #endregion

        #region Corotines

        private IEnumerator WaitAndDestroy()
        {
            yield return new WaitForSeconds(Random.value * 4.0f);
            Garletra.Pool.ObjectPoolSystem.Put(gameObject);
        }

        #endregion

        //Interface method to clean before send to Pool
        public void Dispose()
        {
            Debug.Log("Dispose called for object " + this.name);
        }
    }
}
