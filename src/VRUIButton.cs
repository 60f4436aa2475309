/*
 * Lets a standard UI Button be pressed by gaze. Hovering starts the shared `SelectionRadial` with
 * this button's `clickTime`, leaving stops it, and a completed selection invokes the button's
 * `onClick` listeners. Every hover start or end adds or removes this button's handler on the
 * radial, so only the hovered button reacts.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class VRUIButton : MonoBehaviour
{
    [SerializeField] private float clickTime;
    [SerializeField] private VRInteractiveItem m_InteractiveItem;
    [SerializeField] private UnityEngine.UI.Button m_Button;
    

    private void Awake ()
    {
        // Overwrites any inspector-assigned value with the component on this object.
        m_InteractiveItem = GetComponent<VRInteractiveItem>();

        if (m_InteractiveItem != null)
        {
            m_InteractiveItem.OnOver += StartSelect;
            m_InteractiveItem.OnOut += StopSelect;
        }

        m_Button = GetComponent<UnityEngine.UI.Button>();
    }


    void StartSelect()
    {
        Debug.Log("StartSelection");
        SelectionRadial selectionRadial = FindObjectOfType<SelectionRadial>();
        selectionRadial.OnSelectionComplete += triggerButton;
        selectionRadial.SelectionDuration = clickTime;
        selectionRadial.Show();
    }


    void StopSelect()
    {
        Debug.Log("StopSelection");
        SelectionRadial selectionRadial = FindObjectOfType<SelectionRadial>();
        selectionRadial.OnSelectionComplete -= triggerButton;
        selectionRadial.Hide();
    }


    /// <summary>
    /// Unsubscribes after firing, so staying on the button needs a new hover to fire again.
    /// </summary>
    void triggerButton ()
    {
        if (m_Button != null)
        {
            m_Button.onClick.Invoke();
        }
        else
        {
            Debug.Log("no button on item:" + name);
        }

        StopSelect();
    }
}
