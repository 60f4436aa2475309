/*
 * Polls the keyboard each frame, forwarding a Space press to `GameManager.Skip` as a key
 * alternative to the gaze skip button. On destruction it releases any cursor lock.
 */
using UnityEngine;
using VRStandardAssets.Utils;
using UnityEngine.UI;


public class InputManager : MonoBehaviour {
	
	UIManager UIM;
	GameManager GM;
	VRInteractiveItem [] interactive;

	Van lastVan;
	public Button up;
	public Button down;
	public Button selectedButton;

	bool adminMenuOpen = false;
	// Use this for initialization
	void Start () {
		UIM = FindObjectOfType<UIManager>();
		GM = FindObjectOfType<GameManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{

		if (Input.GetKeyDown(KeyCode.Space))
			GM.Skip();
	}

	
	void OnDestroy()
	{
		Cursor.lockState = CursorLockMode.None;
		
	}
	
	
}
