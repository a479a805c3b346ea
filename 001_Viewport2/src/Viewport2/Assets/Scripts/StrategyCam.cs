using UnityEngine;

namespace Viewport2.Assets.Scripts
{
    /// <summary>
    /// Turns the camera by the mouse's movement while MouseButton (0 left, 1 right) is held, and
    /// only while an Alt key is held when useAltRotate is set.
    /// </summary>
    public class StrategyCam : MonoBehaviour
    {
        private const float DegreesPerPixel = 0.2f;

        public bool invertYAxis;
        public bool useAltRotate;
        public int MouseButton;

        private Vector3 lastMousePosition;

        private void Update()
        {
            Vector3 mouse = Input.mousePosition;
            bool altHeld = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
            if (Input.GetMouseButton(MouseButton) && (!useAltRotate || altHeld))
            {
                // Moving the mouse up tilts the camera up, which lowers its X angle, unless inverted.
                float tilt = (mouse.y - lastMousePosition.y) * DegreesPerPixel;
                float turn = (mouse.x - lastMousePosition.x) * DegreesPerPixel;
                Vector3 angles = transform.eulerAngles;
                transform.eulerAngles = new Vector3(angles.x + (invertYAxis ? tilt : -tilt), angles.y + turn, angles.z);
            }
            lastMousePosition = mouse;
        }
    }
}
