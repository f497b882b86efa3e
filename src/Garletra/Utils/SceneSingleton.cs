/*
 * Base class that gives each subclass T one shared instance, found or created on first access to
 * Instance. The lookup order is the cached reference, then an active T in the loaded scenes, then
 * a Resources prefab named after T without its namespace, and last a new empty GameObject with T
 * added.
 */
using UnityEngine;

namespace Garletra.Utils
{
    public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        protected SceneSingleton()
        {
        }

        public static T Instance
        {
            get
            {
                // Unity's null check also treats a destroyed object as null, so an instance
                // destroyed with its scene is looked up again.
                if (_instance == null)
                {
                    _instance = (T)FindObjectOfType(typeof(T));

                    if (_instance == null)
                    {
                        // Keeps the text after the last dot, so Garletra.UI.Menu gives Menu; a
                        // nested type keeps its Outer+Inner form.
                        var singletonObjects = typeof(T).ToString().Split('.');
                        var scriptName = singletonObjects[singletonObjects.Length - 1];

                        var asset = Resources.Load(scriptName);

                        GameObject singletonObject;
                        if (asset != null)
                        {
                            singletonObject = Instantiate(asset) as GameObject;
                            _instance = singletonObject.GetComponent<T>();
                        }
                        else
                        {
                            singletonObject = new GameObject();
                            _instance = singletonObject.AddComponent<T>();
                        }

                        singletonObject.name = scriptName;

                        if (_instance == null)
                        {
                            Debug.LogError("Singleton instance is null");
                        }
                        else if (_instance.gameObject == null)
                        {
                            Debug.LogError("Singleton game objects is null!");
                        }
                    }
                }

                return _instance;
            }
        }
    }
}
