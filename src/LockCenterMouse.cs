using UnityEngine;

public class LockCenterMouse : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Locks the cursor to the screen centre; Escape frees it for desktop use.
		Cursor.lockState = CursorLockMode.Locked;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape))
			Cursor.lockState = CursorLockMode.None;
	}

	void OnDestroy()
	{
		Cursor.lockState = CursorLockMode.None;

	}
}
