/*
 * Gaze-activated intro skip button. Hovering arms the shared `SelectionRadial` for `clickTime`
 * seconds, and completing it calls `Skip` and shows a skipped label. The button then unhooks
 * itself until `resetButton` restores its colour, text and hover handlers.
 */
using UnityEngine;
using VRStandardAssets.Utils;

public class SkipButton : MonoBehaviour {

	[SerializeField] private float clickTime;
	[SerializeField] private VRInteractiveItem m_InteractiveItem;
	
	GameManager GM;
	TextMesh skipText;
	bool triggered;
	
	void Awake()
	{
		m_InteractiveItem = GetComponent<VRInteractiveItem>();

		if (m_InteractiveItem != null)
		{
			m_InteractiveItem.OnOver += StartSelect;
			m_InteractiveItem.OnOut += StopSelect;
		}
		
		GM = FindObjectOfType<GameManager>();
		skipText = transform.FindChild("SkipText").GetComponent<TextMesh>();
	}		
	
	void StartSelect()
	{
		Debug.Log("StartSelection");
		SelectionRadial selectionRadial = FindObjectOfType<SelectionRadial>();
		// Subscribes to the single shared radial on each hover, so `StopSelect` must unsubscribe
		// to keep other buttons from triggering this one.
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
	
	void triggerButton()
	{
		GM.Skip();
		GetComponent<MeshRenderer>().material.color = Color.green * 0.25f;
		skipText.text = "INTRO\nSKIPPED";
		StopSelect();
		// Removing hover handlers stops the radial from being shown again for a button that has
		// already fired.
		m_InteractiveItem.OnOver -= StartSelect;
		m_InteractiveItem.OnOut -= StopSelect;
		triggered = true;
	}
	
	
	public void resetButton()
	{
		// The `triggered` guard keeps repeated resets from adding duplicate hover handlers.
		if (triggered)
		{
			GetComponent<MeshRenderer>().material.color = Color.red;
			skipText.text = "SKIP\nINTRO";
			m_InteractiveItem.OnOver += StartSelect;
			m_InteractiveItem.OnOut += StopSelect;
			triggered = false;
		}	
	}
}
