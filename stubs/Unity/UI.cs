// Stand-in for Unity's uGUI, event system and IMGUI (not Unity's code). UI positions are screen
// pixels (origin bottom left); a RectTransform's rectangle is centred on its position. IMGUI
// rectangles have their origin at the top left, as in Unity.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    /// <summary>
    /// Imitates uGUI widgets, the event system's pointer handling and IMGUI layout.
    /// EventSystem.Process turns mouse input into button clicks and sideways ScrollRect drags. GUI
    /// and GUILayout gather each frame's labels and buttons as fixed-size rectangles.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";

        internal override string ScreenLine() { return "Text " + name + ": " + text; }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        internal override string ScreenLine() { return "Button " + name + (interactable ? "" : " (locked)"); }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool inertia = true;
    }
}

namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored here, while Unity's PointerEventData keeps it.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position;
        public Vector2 delta;
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    // The input module's part: a press and release over an interactable Button clicks it; a press
    // over a ScrollRect followed by a move drags its content sideways and sends the drag messages.
    public class EventSystem
    {
        /// <summary>
        /// Unity sets the current event system from the active EventSystem component, whereas this
        /// stub creates one at start-up.
        /// </summary>
        public static EventSystem current = new EventSystem();

        private Button m_Pressed;
        private ScrollRect m_Scroll;
        private bool m_Dragging;
        private Vector2 m_PressPosition, m_LastPosition;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            foreach (GameObject go in Engine.SceneOrder().Reverse())
                if (go.activeInHierarchy && go.GetComponents<Graphic>().Any(g => g.enabled && g.raycastTarget)
                    && go.transform is RectTransform rt && rt.Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = go });
        }

        private GameObject Hit(Vector2 position)
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.Count > 0 ? results[0].gameObject : null;
        }

        internal void Process()
        {
            Vector2 position = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                GameObject hit = Hit(position);
                m_Pressed = hit != null ? hit.GetComponentInParent<Button>() : null;
                m_Scroll = hit != null ? hit.GetComponentInParent<ScrollRect>() : null;
                m_Dragging = false;
                m_PressPosition = m_LastPosition = position;
            }
            var data = new PointerEventData(this) { position = position, delta = position - m_LastPosition };
            if (m_Scroll != null && Input.GetMouseButton(0) && position != m_LastPosition)
            {
                if (!m_Dragging && Vector2.Distance(position, m_PressPosition) > 10)
                {
                    m_Dragging = true;
                    m_Pressed = null;
                    foreach (IBeginDragHandler h in m_Scroll.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
                }
                if (m_Dragging)
                {
                    // Only the x movement is applied, and inertia and the scroll direction
                    // settings are ignored, unlike Unity's ScrollRect.
                    m_Scroll.content.localPosition += new Vector3(data.delta.x, 0);
                    foreach (IDragHandler h in m_Scroll.GetComponents<IDragHandler>()) h.OnDrag(data);
                }
            }
            m_LastPosition = position;
            if (!Input.GetMouseButtonUp(0)) return;
            if (m_Dragging && m_Scroll != null)
                foreach (IEndDragHandler h in m_Scroll.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
            GameObject released = Hit(position);
            Button button = m_Pressed;
            m_Pressed = null;
            m_Scroll = null;
            if (button != null && button.interactable && button.enabled && button.gameObject.activeInHierarchy
                && released != null && released.GetComponentInParent<Button>() == button)
                button.onClick.Invoke();
        }
    }
}

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : ScriptableObject
    {
        private readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string styleName)
        {
            // An unknown style name creates and keeps a new style here, while Unity's GetStyle
            // adds no style for a name the skin lacks.
            if (!m_Styles.TryGetValue(styleName, out GUIStyle style)) m_Styles[styleName] = style = new GUIStyle();
            return style;
        }
    }

    // Immediate mode GUI: each label or button takes a row of a fixed height; in a horizontal
    // group, cells of a fixed width. A button returns true in the frame a click is released in it.
    public static class GUI
    {
        public class Item
        {
            public string Kind, Text;
            public Rect Rect;
        }

        private static readonly GUISkin s_DefaultSkin = new GUISkin();
        private static GUISkin s_Skin;
        internal static List<Item> s_Items = new List<Item>();
        private static readonly List<Item> s_Building = new List<Item>();

        public static GUISkin skin
        {
            get { return s_Skin ?? s_DefaultSkin; }
            set { s_Skin = value; }
        }

        // The IMGUI labels and buttons of the last frame.
        public static IEnumerable<Item> Items { get { return s_Items; } }

        internal static void BeginFrame() { s_Building.Clear(); }
        internal static void EndFrame() { s_Items = s_Building.ToList(); }

        internal static Item Add(string kind, string text, Rect rect)
        {
            var item = new Item { Kind = kind, Text = text, Rect = rect };
            s_Building.Add(item);
            return item;
        }

        public static bool Button(Rect position, string text)
        {
            Add("Button", text, position);
            Vector2 p = Input.mousePosition;
            return Input.GetMouseButtonUp(0) && position.Contains(new Vector2(p.x, Screen.height - p.y));
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Unity's GUILayout sizes each control from its content, while this stub uses fixed row
        /// heights and cell widths.
        /// </summary>
        private const float RowHeight = 60, CellWidth = 300;
        private static Rect s_Area;
        private static float s_X, s_Y;
        private static bool s_Horizontal;

        public static void BeginArea(Rect screenRect)
        {
            s_Area = screenRect;
            s_X = s_Y = 0;
        }

        /// <summary>
        /// Unity's EndArea closes the area opened by BeginArea, but here it does nothing; only the
        /// next BeginArea resets the layout.
        /// </summary>
        public static void EndArea() { }

        public static void BeginHorizontal()
        {
            s_Horizontal = true;
            s_X = 0;
        }

        public static void EndHorizontal()
        {
            s_Horizontal = false;
            s_Y += RowHeight;
        }

        private static Rect Next()
        {
            var rect = new Rect(s_Area.x + s_X, s_Area.y + s_Y, s_Horizontal ? CellWidth : s_Area.width, RowHeight);
            if (s_Horizontal) s_X += CellWidth;
            else s_Y += RowHeight;
            return rect;
        }

        public static void Label(string text) { GUI.Add("Label", text, Next()); }

        public static bool Button(string text)
        {
            return GUI.Button(Next(), text);
        }
    }
}
