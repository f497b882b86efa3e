/*
 * Draws an immediate-mode Back button in a chosen screen corner that loads the scene at build
 * index 0 when clicked; OnGUI rebuilds the button on each GUI event from the serialized size and
 * corner.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackButtonUI : MonoBehaviour
{
    public enum Position
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }

    [SerializeField] private Vector2 m_ButtonSize = new Vector2(200, 100);
    [SerializeField] private Position m_ButtonPosition = Position.BottomLeft;
    
    private void OnGUI()
    {
        GUI.skin.GetStyle("button").fontSize = 45;
        
        if (GUI.Button(GetButtonRect(m_ButtonSize), "Back"))
            SceneManager.LoadScene(0);
    }

    /// <summary>
    /// For BottomRight on a 1920x1080 screen with size 200x100, x = 1920 - 200 = 1720 and y = 1080
    /// - 100 = 980.
    /// </summary>
    private Rect GetButtonRect(Vector2 buttonSize)
    {
        return new Rect {x = (m_ButtonPosition == Position.BottomLeft || m_ButtonPosition == Position.TopLeft) ? 0 : Screen.width - buttonSize.x,
            y = (m_ButtonPosition == Position.TopLeft || m_ButtonPosition == Position.TopRight) ? 0 : Screen.height - m_ButtonSize.y,
            width = buttonSize.x,
            height = buttonSize.y
        };
    }
}
