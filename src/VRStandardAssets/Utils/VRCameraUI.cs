using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This script controls the UI within the VR view.
    // It gets the current gaze position and uses a raycast to check for any hits

    public class VRCameraUI : MonoBehaviour
    {
        [SerializeField] private Canvas m_Canvas;                           // The canvas to be shown in world space.


        private void Awake ()
        {
            // Make sure the UI is always visible.
            m_Canvas.enabled = true;
            // short.MaxValue (32767) is the highest sorting order, so this canvas draws over every
            // other canvas.
            m_Canvas.sortingOrder = short.MaxValue;

            // Immediately update the UI out of the queue
            Canvas.ForceUpdateCanvases();
        }
    }
}
