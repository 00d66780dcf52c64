// Stand-in for the CnControls touch joystick (CnControls): the host's touches push the stick; the scripts read
// its axes through CnInputManager and let it go with OnPointerUp.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace CnControls
{
    public static class CnInputManager
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        // A touch drags the stick to (x, y), each within -1..1.
        public void Push(float x, float y)
        {
            Vector2 stick = new Vector2(x, y);
            if (stick.magnitude > 1) stick = stick.normalized;
            CnInputManager.axes["Horizontal"] = stick.x;
            CnInputManager.axes["Vertical"] = stick.y;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            CnInputManager.axes.Clear();
        }
    }
}
