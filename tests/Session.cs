/*
 * Starts the game once per test through Player and captures everything written to Console, where
 * Debug.Log lines land, so Logged can count them; Dispose puts the console back. Helpers find
 * objects by slash path, read shown text, costs and the playing voice, and act as the player by
 * looking, waiting and pressing keys. Parallel runs are off for the assembly because Console.Out
 * is process-wide.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads the example's scene through the same builder and plays it as the player does; Debug.Log lines go to log.
public abstract class Session : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	static readonly Vector3 sky = new Vector3(0, 30, 30);

	protected Session()
	{
		Console.SetOut(log);
		Player.Start();
		Player.Wait(Player.FrameTime);
	}

	public void Dispose() { Console.SetOut(console); }

	/// <summary>
	/// The first name is a root and each later one a child, so "PlotA/UI/Cost" walks PlotA, UI,
	/// Cost.
	/// </summary>
	protected static Transform Find(string path)
	{
		string[] names = path.Split('/');
		Transform t = Host.Roots.First(g => g.name == names[0]).transform;
		foreach (string n in names.Skip(1)) t = t.FindChild(n);
		return t;
	}

	protected static string Shown(string path) { return Find(path).GetComponent<Text>().text; }
	/// <summary>
	/// Drops the first character, the pound sign, and parses the rest invariantly, so "£19440"
	/// gives 19440.
	/// </summary>
	protected static float Cost(string plot) { return float.Parse(Shown(plot + "/UI/Cost").Substring(1), CultureInfo.InvariantCulture); }
	protected static bool Showing(string path) { return Find(path).gameObject.activeInHierarchy; }
	protected static Van VanOf(Plot.Task trade) { return UnityEngine.Object.FindObjectsOfType<Van>().First(v => v.Task == trade); }
	/// <summary>
	/// Counts lines equal to the text after trailing whitespace, such as a carriage return, is
	/// trimmed.
	/// </summary>
	protected int Logged(string line) { return log.ToString().Split('\n').Count(l => l.TrimEnd() == line); }

	protected static string Voice()
	{
		AudioSource voice = UnityEngine.Object.FindObjectOfType<AudioManager>().GetComponent<AudioSource>();
		// Null when the voice source is silent, so a finished clip does not count.
		return voice.isPlaying ? voice.clip.name : null;
	}

	/// <summary>
	/// Within one world unit of the named space.
	/// </summary>
	protected static bool Near(Transform t, string space) { return (t.position - Find(space).position).magnitude < 1; }

	// From empty sky onto a gaze button, held until it clicks.
	protected static void Gaze(Vector3 button)
	{
		Player.Look(sky);
		Player.Wait(0.3f);
		Player.Look(button);
		Player.Wait(1.2f);
	}

	protected static void Select(Plot.Task trade)
	{
		Player.Look(sky);
		Player.Wait(0.3f);
		Player.Look(VanOf(trade).transform.position);
		Player.Wait(0.3f);
	}

	protected static void Send(Plot.Task trade, int plot)
	{
		Select(trade);
		// The offset puts x at 1.5 * plot - 1.5 from the van, -1.5 for plot 0 and 0 for plot 1,
		// and 3 units up.
		Player.Look(VanOf(trade).transform.position + new Vector3(1.5f * plot - 1.5f, 3, 0));
		Player.Wait(1.2f);
	}

	protected static void SignOff(string plot) { Gaze(Find(plot + "/UI/PaperWork").position); }

	protected static void SkipIntro(float wait = 3)
	{
		Player.Wait(wait);
		Player.Key(KeyCode.Space);
	}
}
