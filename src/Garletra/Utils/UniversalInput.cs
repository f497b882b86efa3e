/*
 * Reads the state of the touch at a given index, giving false or Vector3.zero when the screen has
 * no touches.
 */
using UnityEngine;

namespace Garletra.Utils
{
    public static class UniversalInput
    {
        public static bool GetInputDown(int index)
        {
            // index must be below Input.touchCount; only a count above zero is checked.
            return Input.touchCount > 0 && Input.GetTouch(index).phase == TouchPhase.Began;
        }

        public static bool GetInputUp(int index)
        {
            return Input.touchCount > 0 && Input.GetTouch(index).phase == TouchPhase.Ended;
        }

        public static bool GetInput(int index)
        {
            return Input.touchCount > 0 && (Input.GetTouch(index).phase == TouchPhase.Began || Input.GetTouch(index).phase == TouchPhase.Moved || Input.GetTouch(index).phase == TouchPhase.Stationary);
        }

        public static Vector3 GetInputPosition(int index)
        {
            return Input.touchCount > 0 ? (Vector3)Input.GetTouch(index).position : Vector3.zero;
        }
    }
}
