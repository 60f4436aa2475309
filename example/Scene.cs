// The game's scene, built in code as Unity's loader would build it from the scene file: names as the
// scripts look them up, serialized fields set, and blank placeholders for art and sound.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public static class Scene
{
	public static void Build()
	{
		var camera = Make("Main Camera", null, 0, 2, 0, typeof(Camera), typeof(VREyeRaycaster), typeof(VRInput), typeof(VRCameraFade), typeof(LockCenterMouse));
		var cameraCanvas = Make("Camera Canvas", camera.transform, 0, 0, 1, typeof(RectTransform), typeof(Canvas), typeof(VRCameraUI));
		var reticle = Make("Reticle", cameraCanvas.transform, 0, 0, 0, typeof(Reticle));
		Make("SelectionRadial", cameraCanvas.transform, 0, 0, 0, typeof(SelectionRadial));
		var fade = Make("Fade", cameraCanvas.transform, 0, 0, 0, typeof(RectTransform), typeof(Image));
		var raycaster = camera.GetComponent<VREyeRaycaster>();
		Host.Set(raycaster, "m_Camera", camera.transform);
		Host.Set(raycaster, "m_VrInput", camera.GetComponent<VRInput>());
		Host.Set(raycaster, "m_Reticle", reticle.GetComponent<Reticle>());
		Host.Set(raycaster, "m_RayLength", 200f);
		Host.Set(reticle.GetComponent<Reticle>(), "m_Camera", camera.transform);
		Host.Set(cameraCanvas.GetComponent<VRCameraUI>(), "m_Canvas", cameraCanvas.GetComponent<Canvas>());
		Host.Set(camera.GetComponent<VRCameraFade>(), "m_FadeImage", fade.GetComponent<Image>());

		var mainCanvas = Make("MainCanvas", null, 0, 9, 30, typeof(RectTransform), typeof(Canvas));
		Make("Value", Make("Time", mainCanvas.transform, -6, 0, 0, typeof(RectTransform)).transform, 0, 0, 0, typeof(RectTransform), typeof(Text));
		var panel = Make("Panel", mainCanvas.transform, 0, -3, 0, typeof(RectTransform));
		Make("Value", Make("Final", panel.transform, 0, 0, 0, typeof(RectTransform)).transform, 0, 0, 0, typeof(RectTransform), typeof(Text));

		var manager = Make("GameManager", null, 0, 0, 0, typeof(GameManager), typeof(AudioManager), typeof(UIManager), typeof(InputManager));
		var game = manager.GetComponent<GameManager>();
		game.van_prefab = VanPrefab();
		manager.GetComponent<AudioManager>().voiceClips = Clips("voice", 31);
		manager.GetComponent<AudioManager>().sfxClips = Clips("sound", 10);
		manager.GetComponent<UIManager>().MainCanvas = mainCanvas.GetComponent<Canvas>();

		// Child 0 is the waiting point, children 1 to 5 the spaces.
		var carPark = Make("carpark", null, 0, 0, 16, typeof(carpark));
		Make("WaitingPoint", carPark.transform, 0, 0, -4);
		for (int i = 1; i <= 5; i++)
			Make("space" + i, carPark.transform, 4 * i - 12, 0, 0, typeof(parkingSpace));

		foreach (char letter in "ABC")
		{
			var plot = Make("Plot" + letter, null, 24 * (letter - 'B'), 0, 40, typeof(Plot));
			Make("PaperWork", plot.transform, 0, 1, -4, typeof(MeshRenderer));
			var house = Make("LPHouse", plot.transform, 0, 0, 0, typeof(Animation)).GetComponent<Animation>();
			foreach (string clip in new[] { "foundations2", "walls2", "roof2", "services2", "decoration2" })
				house.AddClip(new AnimationClip { name = clip, length = 8 }, clip);
			var ui = Make("UI", plot.transform, 0, 7, -6, typeof(RectTransform));
			GazeButton("PaperWork", ui.transform, 0, -2, 0, plot.GetComponent<Plot>().PaperWorkClicked);
			Make("FG", ui.transform, 0, 0, 0, typeof(RectTransform), typeof(Image));
			Make("Cost", ui.transform, 0, 1, 0, typeof(RectTransform), typeof(Text));
			var spaces = Make("carpark", plot.transform, 0, 0, -8);
			Make("space1", spaces.transform, -5, 0, 0, typeof(parkingSpace));
			Make("space2", spaces.transform, 5, 0, 0, typeof(parkingSpace));
			Make("WaitingPoint", plot.transform, 0, 0, -14);
		}

		var skip = Make("SkipButton", null, -8, 5, 8, typeof(SkipButton), typeof(VRInteractiveItem), typeof(MeshRenderer), typeof(SphereCollider));
		skip.GetComponent<MeshRenderer>().sharedMaterial.color = Color.red;
		skip.GetComponent<SphereCollider>().radius = 0.8f;
		Host.Set(skip.GetComponent<SkipButton>(), "clickTime", 1f);
		Make("SkipText", skip.transform, 0, 0, 0, typeof(TextMesh)).GetComponent<TextMesh>().text = "SKIP\nINTRO";

		// The menu, bound in the scene as in Unity.
		GazeButton("Reset", null, 8, 5, 8, game.Reset);
		GazeButton("Exit", null, 10, 5, 8, game.Exit);
		GazeButton("Recenter", null, 12, 5, 8, game.ResetTracker);
		GazeButton("Complete", null, 14, 5, 8, game.Complete);
	}

	// Never loaded itself: GameManager instantiates it once a trade.
	static GameObject VanPrefab()
	{
		var van = Make("Van", null, 0, 0, 0, typeof(Van), typeof(VRInteractiveItem), typeof(NavMeshAgent), typeof(SphereCollider));
		van.GetComponent<NavMeshAgent>().speed = 8;
		van.GetComponent<SphereCollider>().radius = 1.5f;
		Make("Body", van.transform, 0, 0.5f, 0, typeof(MeshRenderer));
		Make("Cab", van.transform, 0, 1, 1, typeof(MeshRenderer));
		var ui = Make("UI", van.transform, 0, 3, 0, typeof(RectTransform));
		GazeButton("PA", ui.transform, -1.5f, 0, 0, null);
		GazeButton("PB", ui.transform, 0, 0, 0, null);
		GazeButton("PC", ui.transform, 1.5f, 0, 0, null);
		ui.SetActive(false);
		return Host.Asset(van);
	}

	static GameObject GazeButton(string name, Transform parent, float x, float y, float z, UnityAction onClick)
	{
		var button = Make(name, parent, x, y, z, typeof(RectTransform), typeof(Button), typeof(VRUIButton), typeof(VRInteractiveItem), typeof(SphereCollider));
		button.GetComponent<SphereCollider>().radius = 0.6f;
		Host.Set(button.GetComponent<VRUIButton>(), "clickTime", 1f);
		if (onClick != null) button.GetComponent<Button>().onClick.AddListener(onClick);
		return button;
	}

	static GameObject Make(string name, Transform parent, float x, float y, float z, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static AudioClip[] Clips(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => AudioClip.Create(name + i, 3 * 44100, 1, 44100, false)).ToArray();
	}
}
