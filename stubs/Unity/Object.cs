// Stand-in for the Unity engine (not Unity's code): objects, components and the transform
// hierarchy, with only the members the game calls. The player loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get { return this is Component c ? c.gameObject.m_Name : m_Name; }
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_Destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        /// <summary>
        /// Compares references only, so a destroyed object is not Equals(null) here, unlike Unity,
        /// where Equals follows the same destroyed-means-null rule as ==.
        /// </summary>
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
        /// <summary>
        /// Gives the bare name, where Unity appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

        public static Object Instantiate(Object original)
        {
            if (original is Component c)
            {
                GameObject copy = Engine.Clone(c.gameObject);
                return copy.m_Components[c.gameObject.m_Components.IndexOf(c)];
            }
            return original is GameObject go ? Engine.Clone(go) : original.ShallowCopy();
        }

        // The copy keeps the original's position as its place under the parent.
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Engine.Clone(original);
            Vector3 local = copy.transform.localPosition;
            copy.transform.SetParent(parent);
            copy.transform.localPosition = local;
            return copy;
        }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            Transform t = obj is Component c ? c.transform : ((GameObject)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.m_Persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components)
                        if (type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_Asset;
        internal bool m_Persistent;
        public string tag = "Untagged";
        public int layer;

        public Transform transform { get { return (Transform)m_Components[0]; } }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool ui = components.Any(t => typeof(RectTransform) == t || t.Namespace == "UnityEngine.UI"
                || typeof(UI.Graphic).IsAssignableFrom(t));
            Engine.s_Objects.Add(this);
            Engine.AddComponent(this, ui ? typeof(RectTransform) : typeof(Transform));
            foreach (Type t in components)
                if (t != typeof(RectTransform) && t != typeof(Transform)) Engine.AddComponent(this, t);
        }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_ActiveSelf || m_Asset || m_Destroyed) return false;
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

        public T GetComponent<T>() { return m_Components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return m_Components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>(m_Components.OfType<T>());
            foreach (Transform child in transform.m_Children)
                if (child.gameObject.m_ActiveSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return found.ToArray();
        }

        /// <summary>
        /// Searches inactive objects too, unlike Unity, which by default skips components on
        /// inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// An unknown tag just gives null here, while Unity throws when the tag is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Engine.s_Objects.FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool m_Awakened;
        internal bool m_Started;

        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        // What the renderer's stand-in prints for this component, or null.
        internal virtual string ScreenLine() { return null; }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Awakened && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.m_Done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.s_Coroutines)
                if (c.m_Owner == this) c.m_Done = true;
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Sprite : Object { }

    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Transform parent { get { return m_Parent; } }
        public int childCount { get { return m_Children.Count; } }

        public Vector3 position
        {
            // Adds positions only and ignores localEulerAngles, whereas Unity applies the parent's
            // rotation and scale.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            bool before = gameObject.activeInHierarchy;
            Vector3 world = position;
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = newParent;
            if (newParent != null) newParent.m_Children.Add(this);
            position = world;
            if (before != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, !before);
        }

        /// <summary>
        /// Matches only direct children by exact name, while Unity's Find also accepts
        /// slash-separated paths to deeper descendants.
        /// </summary>
        public Transform Find(string childName) { return m_Children.FirstOrDefault(c => c.name == childName); }
        public Transform GetChild(int index) { return m_Children[index]; }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);

        internal bool Contains(Vector2 point)
        {
            Vector3 p = position;
            return Mathf.Abs(point.x - p.x) <= sizeDelta.x / 2 && Mathf.Abs(point.y - p.y) <= sizeDelta.y / 2;
        }
    }
}
