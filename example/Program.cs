// The game's start: the host's part that Unity plays. It loads the scene, runs fixed frames of game
// time and takes the player's head, Fire1 and keys as commands on standard input.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using VRStandardAssets.Utils;

public static class Player
{
	public const float FrameTime = 0.1f;

	public static void Start()
	{
		Host.levels.Clear();
		Host.levels.Add(Scene.Build);
		Host.LoadLevel(0);
	}

	public static void Look(Vector3 point) { Camera.main.transform.LookAt(point); }

	public static void Wait(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--)
			Host.Frame(FrameTime);
	}

	public static void Click()
	{
		Host.Fire1(true);
		Host.Frame(FrameTime);
		Host.Fire1(false);
		Host.Frame(FrameTime);
	}

	public static void Key(KeyCode key)
	{
		Host.Press(key);
		Host.Frame(FrameTime);
	}

	// The screen as text: each active object with what it shows.
	public static string Show()
	{
		var screen = new StringBuilder();
		foreach (GameObject root in Host.Roots) Describe(root.transform, "", screen);
		return screen.Append("cursor: ").Append(Cursor.lockState).ToString();
	}

	static void Describe(Transform t, string path, StringBuilder screen)
	{
		if (!t.gameObject.activeSelf) return;
		path += t.name;
		screen.Append(path).Append(' ').Append(t.position);
		Renderer renderer = t.GetComponent<Renderer>();
		if (renderer) screen.Append(" colour ").Append(renderer.material.color);
		UnityEngine.UI.Text text = t.GetComponent<UnityEngine.UI.Text>();
		if (text) screen.Append(" text \"").Append(text.text).Append('"');
		TextMesh mesh = t.GetComponent<TextMesh>();
		if (mesh) screen.Append(" text \"").Append(mesh.text.Replace("\n", " / ")).Append('"');
		UnityEngine.UI.Image image = t.GetComponent<UnityEngine.UI.Image>();
		if (image) screen.Append(" image ").Append(image.color).Append(" size ").Append(image.rectTransform.sizeDelta);
		AudioSource audio = t.GetComponent<AudioSource>();
		if (audio && audio.isPlaying) screen.Append(" playing ").Append(audio.clip.name);
		Animation animation = t.GetComponent<Animation>();
		if (animation && animation.isPlaying) screen.AppendFormat(" animating {0} at {1:0.0}s", animation.clip.name, animation[animation.clip.name].time);
		VRInteractiveItem item = t.GetComponent<VRInteractiveItem>();
		if (item && t.GetComponent<Collider>())
			screen.Append(item == UnityEngine.Object.FindObjectOfType<VREyeRaycaster>().CurrentInteractible ? " [gaze target, looked at]" : " [gaze target]");
		screen.AppendLine();
		foreach (Transform child in t) Describe(child, path + "/", screen);
	}
}

public static class Program
{
	public static void Main()
	{
		Player.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Action command;
			try { command = Parse(word); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("commands: look X Y Z | wait S | click | key Space|Escape | show | quit");
				continue;
			}
			if (command == null) return;
			command();
		}
	}

	static Action Parse(string[] word)
	{
		switch (word[0])
		{
		case "look":
			var point = new Vector3(Number(word[1]), Number(word[2]), Number(word[3]));
			return () => Player.Look(point);
		case "wait":
			float seconds = Number(word[1]);
			return () => Player.Wait(seconds);
		case "click": return Player.Click;
		case "key":
			var key = (KeyCode)Enum.Parse(typeof(KeyCode), word[1], true);
			return () => Player.Key(key);
		case "show": return () => Console.WriteLine(Player.Show());
		case "quit": return null;
		}
		throw new FormatException();
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }
}
