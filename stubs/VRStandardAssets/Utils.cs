// Stand-ins for the VR Samples scripts that the game uses and does not ship, written from their
// callers (VREyeRaycaster, VRUIButton, SkipButton, Van, GameManager). They run on the engine stand-in.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VRStandardAssets.Utils
{
	// Something the gaze can be over; the raycaster raises its events.
	public class VRInteractiveItem : MonoBehaviour
	{
		public event Action OnOver, OnOut, OnClick, OnDoubleClick, OnUp, OnDown;

		public void Over() { if (OnOver != null) OnOver(); }
		public void Out() { if (OnOut != null) OnOut(); }
		public void Click() { if (OnClick != null) OnClick(); }
		public void DoubleClick() { if (OnDoubleClick != null) OnDoubleClick(); }
		public void Up() { if (OnUp != null) OnUp(); }
		public void Down() { if (OnDown != null) OnDown(); }
	}

	// Turns Fire1 into down, up, and click or double-click events.
	public class VRInput : MonoBehaviour
	{
		public event Action OnClick, OnDoubleClick, OnUp, OnDown;

		[SerializeField] private float m_DoubleClickTime = 0.3f;
		private float m_LastClickTime = float.MinValue;

		private void Update()
		{
			if (Input.GetButtonDown("Fire1") && OnDown != null) OnDown();
			if (!Input.GetButtonUp("Fire1")) return;
			if (OnUp != null) OnUp();
			Action click = Time.time - m_LastClickTime < m_DoubleClickTime ? OnDoubleClick : OnClick;
			m_LastClickTime = Time.time;
			if (click != null) click();
		}
	}

	// The gaze point: on what is hit, else a set distance along the camera's forward.
	public class Reticle : MonoBehaviour
	{
		[SerializeField] private Transform m_Camera;
		[SerializeField] private float m_DefaultDistance = 5f;

		public void SetPosition() { transform.position = m_Camera.position + m_Camera.forward * m_DefaultDistance; }
		public void SetPosition(RaycastHit hit) { transform.position = hit.point; }
	}

	// Fills over SelectionDuration seconds once shown, then raises OnSelectionComplete once.
	public class SelectionRadial : MonoBehaviour
	{
		public event Action OnSelectionComplete;
		public float SelectionDuration { get; set; }

		private float m_Fill = -1f;

		public void Show() { m_Fill = 0f; }
		public void Hide() { m_Fill = -1f; }

		private void Update()
		{
			if (m_Fill < 0f) return;
			m_Fill += Time.deltaTime;
			if (m_Fill < SelectionDuration) return;
			m_Fill = -1f;
			if (OnSelectionComplete != null) OnSelectionComplete();
		}
	}

	// Fades the view in: the image's alpha goes from 1 to 0 over the duration.
	public class VRCameraFade : MonoBehaviour
	{
		[SerializeField] private Image m_FadeImage;
		[SerializeField] private float m_FadeDuration = 2f;

		private float m_Time;

		public void Start() { m_Time = 0f; }

		private void Update()
		{
			m_Time += Time.deltaTime;
			m_FadeImage.color = new Color(0, 0, 0, Math.Max(0f, 1f - m_Time / m_FadeDuration));
		}
	}
}
