/*
 * Checks single rules outside full play: how AudioManager weighs voice priority and runs or drops
 * callbacks, how Plot.nextTest and startTask judge and charge trades on PlotB, and how the car
 * park and GameManager.getParking hand out spaces.
 */
using UnityEngine;
using Xunit;
using Task = Plot.Task;

public class RuleTests : Session
{
	/// <summary>
	/// A second AudioManager on its own GameObject, given the scene manager's voice clips for both
	/// its voice and sound lists, so clip numbers give names such as voice3.
	/// </summary>
	static AudioManager NewManager()
	{
		var manager = new GameObject("Audio", typeof(AudioManager)).GetComponent<AudioManager>();
		manager.voiceClips = manager.sfxClips = Object.FindObjectOfType<AudioManager>().voiceClips;
		return manager;
	}

	[Fact]
	public void OnlyAnEqualOrHigherPriorityCutsAVoiceAndDropsItsCallback()
	{
		AudioManager manager = NewManager();
		AudioSource voice = manager.GetComponent<AudioSource>();
		string done = "";
		// Priority 9 does not cut priority 10, but another 10 does, and the cut voice's callback
		// never runs: after 4 seconds only "3" is recorded.
		manager.playVoice(null, 1, () => done += "1", 10);
		manager.playVoice(null, 2, () => done += "2", 9);
		Assert.Equal("voice1", voice.clip.name);
		manager.playVoice(null, 3, () => done += "3", 10);
		Assert.Equal("voice3", voice.clip.name);
		Player.Wait(4);
		Assert.Equal("3", done);
	}

	[Fact]
	public void SkipRunsTheVoicesCallbackAndResetDropsEveryCallback()
	{
		AudioManager manager = NewManager();
		int done = 0;
		manager.playVoice(null, 1, () => done++, 10);
		// Skip runs the callback at once and stops the source; Reset drops the waiting voice and
		// sound callbacks, so the count stays 1.
		manager.Skip();
		Assert.Equal(1, done);
		Assert.False(manager.GetComponent<AudioSource>().isPlaying);
		manager.playVoice(null, 2, () => done++, 10);
		manager.playSFX(manager.gameObject.AddComponent<AudioSource>(), 1, () => done++);
		manager.Reset();
		Player.Wait(4);
		Assert.Equal(1, done);
	}

	[Fact]
	public void ASoundsCallbackRunsOnceAndNotAtAllWhenReplaced()
	{
		AudioManager manager = NewManager();
		AudioSource source = manager.gameObject.AddComponent<AudioSource>();
		int first = 0, second = 0;
		// A second sound on the same source replaces the first: after 8 seconds the first callback
		// has not run and the second has run once.
		manager.playSFX(source, 8, () => first++);
		manager.playSFX(source, 9, () => second++);
		Player.Wait(8);
		Assert.Equal(0, first);
		Assert.Equal(1, second);
	}

	[Fact]
	public void NextTestPassesTheRightTradeTheTradeAfterNextWhileWorkingAndChargesTheRest()
	{
		Plot plot = Find("PlotB").GetComponent<Plot>();
		// The walls fail on an empty plot and cost 9000; once the floor is working the walls pass
		// at no charge, and the roof fails for another 9000, giving 18000.
		Assert.False(plot.nextTest(VanOf(Task.Walls)));
		Assert.Equal(9000, plot.PlotCost);
		Assert.True(plot.nextTest(VanOf(Task.Floor)));
		Assert.False(plot.startTask(VanOf(Task.Walls)));
		Assert.True(plot.startTask(VanOf(Task.Floor)));
		Assert.True(plot.nextTest(VanOf(Task.Walls)));
		Assert.False(plot.nextTest(VanOf(Task.Roof)));
		Assert.Equal(18000, plot.PlotCost);
		Assert.Equal(Task.Floor, plot.PlotTask);
	}

	[Fact]
	public void TheCarParkGivesTheNearestFreeSpaceAndAFullPlotFallsBackToIt()
	{
		carpark park = Object.FindObjectOfType<carpark>();
		GameManager manager = Object.FindObjectOfType<GameManager>();
		// No space is free until Reset; then space3 comes first, and with it taken space2 or
		// space4.
		Assert.Null(park.getFreeSpace());
		park.Reset();
		Assert.Same(Find("carpark/space3"), park.getFreeSpace().transform);
		Find("carpark/space3").GetComponent<parkingSpace>().isFree = false;
		Assert.Contains(park.getFreeSpace().name, new[] { "space2", "space4" });

		// getParking(1) gives PlotB's first space; with two of its spaces taken it returns the car
		// park's free space.
		parkingSpace first = manager.getParking(1);
		Assert.Same(Find("PlotB/carpark/space1"), first.transform);
		first.isFree = false;
		manager.getParking(1).isFree = false;
		Assert.Same(park.getFreeSpace(), manager.getParking(1));
	}
}
