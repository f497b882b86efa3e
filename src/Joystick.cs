/*
 * A floating on-screen joystick driven by mouse button 0. A press raises OnTouch and starts Show,
 * which after timeToActivate places the base under the pointer and sets the static isTouching.
 * While that flag is set, FixedUpdate keeps the knob under the pointer, either clamping it to the
 * base radius or dragging the base along. It then raises OnActive with direction and force, or
 * OnStopped below threshold. A release raises OnReleased before Hide, and Hide cancels a pending
 * Show and raises OnStopped if the joystick was shown.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// axis is a unit vector built from the knob's angle. force is the knob's distance divided by the
/// base radius.
/// </summary>
public class JoystickEvent
{
    public Vector2 axis;
    public float force;
    public JoystickEvent(float x, float y, float f)
    {
        axis = new Vector2(x, y);
        force = f;
    }
}
public class Joystick : MonoBehaviour
{
    public static event Action<Vector3> OnTouch;
    public static event Action OnEnabled;
    public static event Action<JoystickEvent> OnActive;
    public static event Action OnStopped;
    public static event Action<Vector3> OnReleased;
    
    public Image joystickBase;
    public Image joystickButton;
    /// <summary>
    /// A press released within this delay never shows the joystick, because Hide stops the pending
    /// Show.
    /// </summary>
    public float timeToActivate = 0.2f;
    private Coroutine activateCoroutine = null;
    /// <summary>
    /// Half the base's width, measured in the knob's local units.
    /// </summary>
    private float joystickRadius;
    public bool startActive = false;
    /// <summary>
    /// When true, a knob pulled past the radius drags the base along instead of being held at the
    /// edge.
    /// </summary>
    public bool moveAlong = false;
    public float threshold = 0.1f;

    /// <summary>
    /// Static, so the shown state is shared through IsEnabled by every reader; Awake resets it to
    /// false.
    /// </summary>
    private static bool isTouching;
    public static bool IsEnabled => isTouching;
    
    public Camera uiCamera;

    private void Awake()
    {
        isTouching = false;
        joystickBase.enabled = false;
        joystickButton.enabled = false;
    }

    private void Start()
    {
        // May deactivate this object, after which Update and FixedUpdate stop running until
        // something reactivates it.
        gameObject.SetActive(startActive);
        joystickRadius = joystickBase.GetComponent<RectTransform>().sizeDelta.x * 0.5f;
    }

    private void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            if (OnTouch != null)
            {
                OnTouch(Input.mousePosition);
            }
            activateCoroutine = StartCoroutine(Show());
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (OnReleased != null)
            {
                OnReleased(Input.mousePosition);
            }
            Hide();
        }
    }

    private void FixedUpdate()
    {

        if (isTouching)
        {
            // The pointer is converted to world space with the main camera and back to screen
            // space with uiCamera, so the knob sits under the pointer on a canvas drawn by
            // uiCamera.
            Vector3 joystickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            joystickButton.transform.position = RectTransformUtility.WorldToScreenPoint(uiCamera, joystickPosition);
            if (moveAlong)
            {
                if (joystickButton.transform.localPosition.magnitude > joystickRadius)
                {

                    // diff is the overshoot beyond the radius. For example, with radius 50 and the
                    // knob at (80, 0), diff is (30, 0): the base moves 30 and the knob returns to
                    // (50, 0).
                    Vector3 diff = joystickButton.transform.localPosition - Vector3.ClampMagnitude(joystickButton.transform.localPosition, joystickRadius);
                    transform.localPosition += diff;
                    joystickButton.transform.localPosition -= diff;
                }
            }
            else
            {
                joystickButton.transform.localPosition = Vector3.ClampMagnitude(joystickButton.transform.localPosition, joystickRadius);
            }

            if (OnActive != null)
            {
                float angle = Mathf.Atan2(joystickButton.transform.localPosition.y, joystickButton.transform.localPosition.x);
                // For example, a knob at (25, 0) with radius 50 gives force 0.5. After either
                // branch above, force is at most 1.
                float force = Vector2.Distance(joystickButton.transform.localPosition, Vector2.zero) / joystickRadius;
                // Below threshold (0.1 by default) the stick counts as stopped. OnStopped here is
                // raised only when OnActive has subscribers.
                if (force > threshold)
                {
                    JoystickEvent e = new JoystickEvent(Mathf.Cos(angle), Mathf.Sin(angle), force);
                    OnActive(e);
                }
                else if (OnStopped != null)
                {
                    OnStopped();
                }
            }
        }
    }
    public IEnumerator Show()
    {
        yield return new WaitForSeconds(timeToActivate);
        joystickBase.enabled = true;
        joystickButton.enabled = true;
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        GetComponent<RectTransform>().transform.position = RectTransformUtility.WorldToScreenPoint(uiCamera, mousePosition);
        isTouching = true;
        if (OnEnabled != null)
        {
            OnEnabled();
        }
    }
    public void Hide()
    {
        // Stops every coroutine on this component, which includes a Show still waiting out its
        // delay.
        StopAllCoroutines();
        // Resets the visuals and raises OnStopped only when the joystick had actually been shown.
        if (isTouching)
        {
            activateCoroutine = null;
            joystickBase.enabled = false;
            joystickButton.enabled = false;
            isTouching = false;
            if (OnStopped != null)
            {
                OnStopped();
            }
        }
    }
}
