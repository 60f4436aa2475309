using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    // This script defines a simple way for the user to interact with the UI and other
    // gaze-based implementations within our scene
    public class VREyeRaycaster : MonoBehaviour
    {
        /// <summary>
        /// Raised for any collider hit, whether or not it holds a VRInteractiveItem.
        /// </summary>
        public event Action<RaycastHit> OnRaycasthit;                   // This event is called every frame that the user's gaze is over a collider.
        public event Action OnNothingHit;

        [SerializeField] private Transform m_Camera;                    // This controls the direction of the casting.
        [SerializeField] private LayerMask m_ExclusionLayers;           // Layers to exclude from raycast so that the laser goes through them
        [SerializeField] private Reticle m_Reticle;                     // The cust gaze point to display the position of the ray
        [SerializeField] private VRInput m_VrInput;                     // Pass in whether there is an input on the device currently
        [SerializeField] private bool m_ShowDebugRay;                   // Optionally show the debug ray
        [SerializeField] private float m_DebugRayLength = 5f;           // Debug ray length
        [SerializeField] private float m_DebugRayDuration = 1f;         // How long the Debug ray will remain visible
        [SerializeField] private float m_RayLength = 500f;              // How far into the scene the ray is cast
        
        private VRInteractiveItem m_CurrentInteractible;                //The interactible item currently looked at 
        private VRInteractiveItem m_LastInteractible;                   // The interactible item last looked at
        
        public VRInteractiveItem CurrentInteractible
        {
            get { return m_CurrentInteractible; }
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable stops input from reaching items while
        /// the raycaster is disabled. It also stops handlers doubling up after re-enabling.
        /// </summary>
        private void OnEnable ()
        {
            m_VrInput.OnClick += HandleClick;
            m_VrInput.OnDoubleClick += HandleDoubleClick;
            m_VrInput.OnUp += HandleUp;
            m_VrInput.OnDown += HandleDown;
        }

        private void OnDisable () {
            m_VrInput.OnClick -= HandleClick;
            m_VrInput.OnDoubleClick -= HandleDoubleClick;
            m_VrInput.OnUp -= HandleUp;
            m_VrInput.OnDown -= HandleDown;
        }

        // The Update method is used to EyeRaycast
        private void Update ()
        {
            EyeRaycast();
        }

        private void EyeRaycast ()
        {
            // Show the debug ray if required
            if (m_ShowDebugRay)
            {
                Debug.DrawRay (m_Camera.position, m_Camera.forward * m_DebugRayLength, Color.blue, m_DebugRayDuration);
            }
            // Create a ray that points forwards from the camera.
            Ray ray = new Ray(m_Camera.position, m_Camera.forward);
            RaycastHit hit;

            // Do the raycast forweards to see if we hit an interactive item
            if (Physics.Raycast (ray, out hit, m_RayLength, ~m_ExclusionLayers))
            {
                // A collider without a VRInteractiveItem leaves the current item null. Input
                // handlers then ignore clicks, and the previous item still gets Out.
                VRInteractiveItem interactible = hit.collider.GetComponent<VRInteractiveItem>(); //attempt to get the VRInteractiveItem on the hit object
                m_CurrentInteractible = interactible; 

                // If we hit an interactive item and it's not the same as the last interactive item, then call Over
                if (interactible && interactible != m_LastInteractible) {
                    interactible.Over(); }

                // Deactive the last interactive item 
                if (interactible != m_LastInteractible) {
                    DeactiveLastInteractible(); }

                // This is stored only after the old item is deactivated; DeactiveLastInteractible
                // clears the field to null.
                m_LastInteractible = interactible;

                if (m_Reticle) {
                    m_Reticle.SetPosition (hit);
                }

                // Something was hit, set at the hit position
                if (OnRaycasthit != null) {
                    OnRaycasthit(hit); }
            }
            else
            {
                // Nothing was hit, deactive the last interactive item
                DeactiveLastInteractible ();
                m_CurrentInteractible = null;

                // Position the reticle at default distance
                if (m_Reticle) {
                    m_Reticle.SetPosition(); }
            }
        }

        private void DeactiveLastInteractible ()
        {
            if (m_LastInteractible == null) {
                return; }

            m_LastInteractible.Out ();
            m_LastInteractible = null;
        }


        private void HandleUp()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.Up();
            }
        }


        /// <summary>
        /// Only a press raises OnNothingHit when no item is looked at. Up, click and double-click
        /// are simply dropped.
        /// </summary>
        private void HandleDown()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.Down();
            }
            else
            {
                if (OnNothingHit != null)
                    OnNothingHit();
            }
        }


        private void HandleClick()
        {
            if (m_CurrentInteractible != null) {
                m_CurrentInteractible.Click();
            }
        }

        private void HandleDoubleClick()
        {
            if (m_CurrentInteractible != null)
            {
                m_CurrentInteractible.DoubleClick();
            }
        }
    }
}
