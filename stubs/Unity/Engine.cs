// Stand-in for Unity's player loop (not Unity's code). The host (example/ or a test) loads a
// scene and calls Frame(); each frame of 0.02 s runs Start, the UI input, FixedUpdate, the 2D
// physics step, Update, coroutines, OnGUI and the end of frame (WaitForEndOfFrame, destroys,
// scene loads). Messages are found by name, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Example")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Component> s_PendingStarts = new List<Component>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();
        private static List<Action> s_Later = new List<Action>();
        internal static bool s_Building;
        internal static bool s_InFrame;
        internal static int s_PendingScene = -1;

        // Runs the action at the start of the next frame (ads and store answers come later).
        public static void Later(Action action) { s_Later.Add(action); }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++) Frame();
        }

        public static void Frame()
        {
            s_InFrame = true;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            List<Action> later = s_Later;
            s_Later = new List<Action>();
            foreach (Action action in later) action();
            SceneManagement.SceneManager.UpdateAsync();
            RunStarts();
            EventSystem.current.Process();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times a frame at its own fixed timestep.
            Broadcast("FixedUpdate");
            PhysicsStep();
            Broadcast("Update");
            StepCoroutines(false);
            GUI.BeginFrame();
            // OnGUI is called once per frame here, while Unity calls it for several events each
            // frame, such as layout and repaint.
            Broadcast("OnGUI");
            GUI.EndFrame();
            StepCoroutines(true);
            foreach (Object obj in s_DestroyQueue.ToArray()) DestroyNow(obj);
            s_DestroyQueue.Clear();
            Input.EndFrame();
            s_InFrame = false;
            if (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                SceneManagement.SceneManager.LoadNow(index);
            }
        }

        // Marks a made object as a prefab: an asset outside the scene, for Instantiate.
        public static GameObject Prefab(GameObject go)
        {
            go.m_Asset = true;
            return go;
        }

        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Quit() { Broadcast("OnApplicationQuit"); }

        // Destroys every object, the persistent ones too, and forgets all frame state.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.Where(o => o.transform.parent == null).ToArray()) DestroyNow(go);
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_PendingStarts.Clear();
            s_DestroyQueue.Clear();
            s_Contacts.Clear();
            s_Later.Clear();
            s_PendingScene = -1;
            Time.time = 0;
            Input.Release();
            Input.EndFrame();
            SceneManagement.SceneManager.s_Active = -1;
        }

        // The renderer's stand-in: prints what the screen shows.
        public static void PrintScreen()
        {
            Console.WriteLine("--- screen ---");
            foreach (GameObject go in SceneOrder())
                if (go.activeInHierarchy && OnScreen(go.transform))
                    foreach (Component c in go.m_Components)
                    {
                        string line = c is Behaviour b && !b.enabled ? null : c.ScreenLine();
                        if (line != null) Console.WriteLine(line);
                    }
            foreach (GUI.Item item in GUI.s_Items) Console.WriteLine("GUI " + item.Kind + ": " + item.Text);
            Console.WriteLine("--------------");
        }

        // UI outside the screen (a scrolled list's far items) is not drawn. UI under a world object
        // (a label that follows a character) is in world space and always drawn.
        private static bool OnScreen(Transform t)
        {
            for (Transform up = t; up != null; up = up.parent) if (!(up is RectTransform)) return true;
            Vector3 p = t.position;
            return !(t is RectTransform) || (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height);
        }

        // Depth first, roots in the order they were made: the order things are drawn.
        internal static IEnumerable<GameObject> SceneOrder()
        {
            var order = new List<GameObject>();
            foreach (GameObject root in s_Objects.Where(o => o.transform.parent == null).ToArray()) AddTree(root.transform, order, false);
            return order;
        }

        private static void AddTree(Transform t, List<GameObject> order, bool childrenFirst)
        {
            if (!childrenFirst) order.Add(t.gameObject);
            foreach (Transform child in t.m_Children.ToArray()) AddTree(child, order, childrenFirst);
            if (childrenFirst) order.Add(t.gameObject);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go.m_Components.Add(component);
            s_PendingStarts.Add(component);
            if (!s_Building && go.activeInHierarchy) Awaken(component);
            return component;
        }

        private static void Awaken(Component c)
        {
            if (!c.m_Awakened)
            {
                c.m_Awakened = true;
                Send(c, "Awake");
            }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        // Called when an object's activeInHierarchy changes; children before parents.
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (s_Building) return;
            var order = new List<GameObject>();
            AddTree(go.transform, order, true);
            foreach (GameObject o in order.Where(o => o.activeInHierarchy == active).ToArray())
                foreach (Component c in o.m_Components.ToArray())
                    if (active) Awaken(c);
                    else Disable(c);
        }

        private static void Disable(Component c)
        {
            if (c.m_Awakened && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            StopCoroutines(c);
        }

        // After a scene is built: Awake and OnEnable on every active object.
        internal static void AwakenAll(IEnumerable<GameObject> roots)
        {
            foreach (GameObject root in roots.ToArray()) ActivationChanged(root, true);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool building = s_Building;
            s_Building = true;
            GameObject copy = CloneTree(original, null, map);
            foreach (Object made in map.Values.ToArray())
                if (made is Component c && !(c is Transform)) Remap(c, map);
            s_Building = building;
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name, original.transform.GetType());
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.m_ActiveSelf = original.m_ActiveSelf;
            map[original] = copy;
            Transform t = copy.transform;
            t.localPosition = original.transform.localPosition;
            t.localEulerAngles = original.transform.localEulerAngles;
            if (t is RectTransform rt) rt.sizeDelta = ((RectTransform)original.transform).sizeDelta;
            map[original.transform] = t;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            foreach (Component c in original.m_Components.Skip(1))
            {
                var made = (Component)c.ShallowCopy();
                made.gameObject = copy;
                made.m_Awakened = made.m_Started = false;
                copy.m_Components.Add(made);
                s_PendingStarts.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.m_Children) CloneTree(child.gameObject, t, map);
            return copy;
        }

        // Points the copy's references into the original hierarchy at their copies.
        private static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    // Only fields holding an Object or an Object array are pointed at the copies;
                    // references kept in a List stay on the original hierarchy, unlike Unity's
                    // Instantiate, which remaps serialized lists too.
                    if (value is Object o && map.TryGetValue(o, out Object made)) f.SetValue(c, made);
                    else if (value is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object e)) copy[i] = e;
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var order = new List<GameObject>();
                AddTree(go.transform, order, true);
                foreach (GameObject o in order.Where(o => o.activeInHierarchy).ToArray())
                    foreach (Component c in o.m_Components.ToArray()) Disable(c);
                foreach (GameObject o in order)
                {
                    foreach (Component c in o.m_Components.ToArray()) DestroyComponent(c, false);
                    o.m_Destroyed = true;
                    s_Objects.Remove(o);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, true);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c, bool disable)
        {
            if (c.m_Destroyed) return;
            if (disable && c.m_Awakened && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Send(c, "OnDisable");
            if (c.m_Awakened) Send(c, "OnDestroy");
            StopCoroutines(c);
            s_PendingStarts.Remove(c);
            c.m_Destroyed = true;
        }

        private static void RunStarts()
        {
            while (true)
            {
                Component next = s_PendingStarts.FirstOrDefault(c => c.m_Awakened && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled));
                if (next == null) return;
                s_PendingStarts.Remove(next);
                next.m_Started = true;
                object result = Send(next, "Start");
                if (result is IEnumerator routine) StartCoroutine((MonoBehaviour)next, routine);
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (GameObject go in s_Objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (c.m_Started && !c.m_Destroyed && (!(c is Behaviour b) || b.enabled)) Send(c, message, args);
        }

        // Calls the named method on every component of the object (animation events, collisions).
        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (!c.m_Destroyed) Send(c, message, args);
        }

        internal static object Send(Component c, string message, params object[] args)
        {
            if (!s_Methods.TryGetValue((c.GetType(), message), out MethodInfo method))
            {
                for (Type type = c.GetType(); method == null && type != null; type = type.BaseType)
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                s_Methods[(c.GetType(), message)] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("[Exception] " + e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { m_Owner = owner };
            coroutine.m_Stack.Push(routine);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void StopCoroutines(Component owner)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == owner) c.m_Done = true;
        }

        private static void StepCoroutines(bool endOfFrame)
        {
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || (c.m_Wait is WaitForEndOfFrame) != endOfFrame) continue;
                if (!endOfFrame && c.m_StepFrame == Time.frameCount) continue;
                if (c.m_Wait is WaitForSeconds w && Time.time < w.m_Until) continue;
                if (c.m_Wait is Coroutine other && !other.m_Done) continue;
                if (c.m_Wait is AsyncOperation op && !op.isDone) continue;
                Step(c);
            }
        }

        private static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Console.WriteLine("[Exception] " + e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0) c.m_Done = true;
                    continue;
                }
                object wait = top.Current;
                c.m_StepFrame = Time.frameCount;
                if (wait is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                if (wait is WaitForSeconds w) w.m_Until = Time.time + w.m_Seconds;
                c.m_Wait = wait;
                return;
            }
        }

        private static void PhysicsStep()
        {
            // Bodies only move by their velocity here, with none of the gravity or drag that Unity
            // applies to dynamic bodies, and only BoxCollider2D takes part in contacts.
            foreach (Rigidbody2D body in Active<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            BoxCollider2D[] colliders = Active<BoxCollider2D>().Where(c => c.enabled).ToArray();
            s_Contacts.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2));
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                    if (Physics2D.s_IgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!a.Overlaps(b))
                    {
                        // A contact that ends sends no message here, unlike Unity, which sends
                        // OnCollisionExit2D or OnTriggerExit2D.
                        s_Contacts.Remove((a, b));
                        continue;
                    }
                    bool entered = s_Contacts.Add((a, b));
                    // Two colliders that both have a body overlap freely here, while Unity pushes
                    // dynamic bodies apart.
                    if (!trigger && (a.attachedRigidbody == null || b.attachedRigidbody == null)) Separate(a, b);
                    // Only the first frame of a collision sends a message; Unity also sends
                    // OnCollisionStay2D while the contact lasts.
                    if (!trigger && entered)
                    {
                        SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                    else if (trigger)
                    {
                        string message = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        SendMessage(a.gameObject, message, b);
                        SendMessage(b.gameObject, message, a);
                    }
                }
        }

        // Stops the body at the solid collider without a body: moves it out along the axis of least
        // overlap, just clear of it, so that a body at rest there is no longer in contact.
        private static void Separate(BoxCollider2D a, BoxCollider2D b)
        {
            BoxCollider2D moving = a.attachedRigidbody != null ? a : b, solid = moving == a ? b : a;
            Vector3 d = moving.transform.position - solid.transform.position;
            float x = (moving.size.x + solid.size.x) / 2 - Mathf.Abs(d.x) + 0.0001f;
            float y = (moving.size.y + solid.size.y) / 2 - Mathf.Abs(d.y) + 0.0001f;
            moving.attachedRigidbody.transform.position += x < y ? new Vector3(d.x < 0 ? -x : x, 0) : new Vector3(0, d.y < 0 ? -y : y);
        }

        internal static IEnumerable<T> Active<T>()
        {
            return s_Objects.ToArray().Where(go => go.activeInHierarchy).SelectMany(go => go.m_Components.OfType<T>());
        }
    }
}
