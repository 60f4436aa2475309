/*
 * Plays whole runs of the game through Session's helpers and checks what the player sees and
 * hears: the intro's voice chain, the five parked vans, the tutorial, trades that build or are
 * sent back, stage bars and paperwork, sign-off, the summary, reset, recenter and exit. Every test
 * starts from the session its constructor just started, so all waits count from that first frame.
 * Times are seconds passed to Player.Wait, and the gaze buttons are fixed world points that Gaze
 * looks at.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Task = Plot.Task;

public class JobTests : Session
{
	/// <summary>
	/// World points that Gaze looks at to reach the skip, reset, exit, recenter and complete
	/// buttons.
	/// </summary>
	static readonly Vector3 skipButton = new Vector3(-8, 5, 8), reset = new Vector3(8, 5, 8), exit = new Vector3(10, 5, 8),
		recenter = new Vector3(12, 5, 8), complete = new Vector3(14, 5, 8);

	[Fact]
	public void StartPlaysTheIntroChainedAndParksFiveVansInTheirColours()
	{
		// Nothing is heard by 1.7 seconds; from 3.2 seconds on, clips 0 to 6 are each checked
		// three seconds apart and the source is silent after clip 6.
		Player.Wait(1.7f);
		Assert.Null(Voice());
		Player.Wait(1.5f);
		for (int clip = 0; clip <= 6; clip++, Player.Wait(3))
			Assert.Equal("voice" + clip, Voice());
		Assert.Null(Voice());
		// Exactly one such line shows that the end of the chain was reported a single time.
		Assert.Equal(1, Logged("GM: AudioComplete first stop [6]"));

		Van[] vans = Object.FindObjectsOfType<Van>();
		// Five distinct trades across the vans, each parked in one of the car park's five spaces
		// and painted makeColour of its trade.
		Assert.Equal(5, vans.Select(v => v.Task).Distinct().Count());
		foreach (Van van in vans)
		{
			Assert.Contains(Enumerable.Range(1, 5), i => Near(van.transform, "carpark/space" + i));
			Assert.Equal(GameManager.makeColour(van.Task), van.transform.FindChild("Body").GetComponent<Renderer>().material.color);
		}
	}

	/// <summary>
	/// Space works both mid-intro at 3 seconds and at 0.5 seconds, before clip 0 has started;
	/// either way clip 6 ends up playing.
	/// </summary>
	[Theory]
	[InlineData(3f)]
	[InlineData(0.5f)]
	public void SpaceSkipsTheIntroToClip6(float wait)
	{
		SkipIntro(wait);
		Assert.Equal("voice6", Voice());
	}

	[Fact]
	public void TheSkipButtonSkipsOnceAndTurnsGreen()
	{
		Player.Wait(3);
		Gaze(skipButton);
		Assert.Equal("voice6", Voice());
		Transform button = Find("SkipButton");
		// Once used, the button is tinted a quarter of green and relabelled, and a second gaze
		// leaves StartSelection logged only once.
		Assert.Equal(Color.green * 0.25f, button.GetComponent<Renderer>().material.color);
		Assert.Equal("INTRO\nSKIPPED", button.FindChild("SkipText").GetComponent<TextMesh>().text);
		Gaze(skipButton);
		Assert.Equal(1, Logged("StartSelection"));
	}

	[Fact]
	public void TheTutorialLeadsTheFirstSteps()
	{
		SkipIntro();
		// During the tutorial, selecting the roof van and sending the floor van to the second plot
		// are each logged once while the floor van stays in space5; only sending it to the first
		// plot moves the tutorial on to voice8.
		Select(Task.Roof);
		Assert.Equal(1, Logged("selectVan intro [7]"));
		Send(Task.Floor, 1);
		Assert.Equal(1, Logged("GM: setVanDestination intro [7]"));
		Assert.True(Near(VanOf(Task.Floor).transform, "carpark/space5"));
		Send(Task.Floor, 0);
		Assert.Equal("voice8", Voice());
		// voice9 follows 6 seconds later and voice10 after 7 more; signing off PlotA brings
		// voice11, and sending the walls brings voice13.
		Player.Wait(6);
		Assert.Equal("voice9", Voice());
		Player.Wait(7);
		Assert.Equal("voice10", Voice());
		SignOff("PlotA");
		Assert.Equal("voice11", Voice());
		Player.Wait(5);
		Assert.Equal("voice12", Voice());
		Send(Task.Walls, 0);
		Assert.Equal("voice13", Voice());
		Player.Wait(2);
		// The clock reads 00:02 two seconds after the tutorial's last step.
		Assert.Equal("00:02", Shown("MainCanvas/Time/Value"));
	}

	[Fact]
	public void GazeSelectsOneVanAtATimeAndFire1OnNothingDeselects()
	{
		SkipIntro();
		Send(Task.Floor, 0);
		Select(Task.Walls);
		Assert.True(VanOf(Task.Walls).transform.FindChild("UI").gameObject.activeSelf);
		Select(Task.Roof);
		Assert.False(VanOf(Task.Walls).transform.FindChild("UI").gameObject.activeSelf);
		Assert.True(VanOf(Task.Roof).transform.FindChild("UI").gameObject.activeSelf);
		// Fire1 while looking at empty sky hides the selected van's UI.
		Player.Look(new Vector3(0, 30, 30));
		Player.Wait(0.3f);
		Player.Click();
		Assert.False(VanOf(Task.Roof).transform.FindChild("UI").gameObject.activeSelf);
	}

	[Fact]
	public void TheRightTradeBuildsAWrongOneIsSentHomeAndTheTradeAfterNextWaits()
	{
		SkipIntro();
		Send(Task.Floor, 0);
		Player.Wait(5);
		// Within 5 seconds the floor van is in PlotA's first space and the house is on
		// foundations2.
		Assert.True(Near(VanOf(Task.Floor).transform, "PlotA/carpark/space1"));
		Assert.Equal("foundations2", Find("PlotA/LPHouse").GetComponent<Animation>().clip.name);

		float cost = Cost("PlotA");
		Send(Task.Roof, 0);
		Player.Wait(4);
		// Sending the roof out of turn adds 1800 * 5.8 + 9000 = 19440 to PlotA's cost within 4
		// seconds and plays voice15; within 6 more seconds the van is back in a car-park space.
		Assert.Equal(cost + 1800 * 5.8f + 9000, Cost("PlotA"), 0);
		Assert.Equal("voice15", Voice());
		Player.Wait(6);
		Assert.Contains(Enumerable.Range(1, 5), i => Near(VanOf(Task.Roof).transform, "carpark/space" + i));

		// The walls, the trade after next, park in PlotA's second space but the house stays on
		// foundations2 until the floor is signed off; then walls2 plays and the bar takes the
		// walls colour.
		Send(Task.Walls, 0);
		Player.Wait(4);
		Assert.True(Near(VanOf(Task.Walls).transform, "PlotA/carpark/space2"));
		Assert.Equal("foundations2", Find("PlotA/LPHouse").GetComponent<Animation>().clip.name);
		SignOff("PlotA");
		Animation house = Find("PlotA/LPHouse").GetComponent<Animation>();
		Assert.True(house.isPlaying);
		Assert.Equal("walls2", house.clip.name);
		Assert.Equal(GameManager.makeColour(Task.Walls), Find("PlotA/UI/FG").GetComponent<Image>().color);
	}

	[Fact]
	public void AStageFillsItsBarOverEightSecondsAndItsPaperworkReminds()
	{
		SkipIntro();
		Send(Task.Floor, 0);
		Player.Wait(5);
		Assert.True(Find("PlotA/LPHouse").GetComponent<Animation>().isPlaying);
		Assert.Equal(GameManager.makeColour(Task.Floor), Find("PlotA/UI/FG").GetComponent<Image>().color);
		RectTransform bar = (RectTransform)Find("PlotA/UI/FG");
		float width = bar.sizeDelta.x, cost = Cost("PlotA");
		Player.Wait(2);
		// The bar grows 18.1 over the 8-second stage, so 2 seconds add 2 * 18.1 / 8 = 4.525,
		// checked to three decimals, while the cost rises by 3600.
		Assert.Equal(width + 2 * 18.1f / 8, bar.sizeDelta.x, 3);
		Assert.Equal(cost + 3600, Cost("PlotA"), 0);
		Assert.False(Showing("PlotA/UI/PaperWork"));

		// Waits out the rest of the stage from the bar's current width, counting from a start
		// width of 0.4, plus 0.3 seconds; the full bar is 0.4 + 18.1 = 18.5.
		Player.Wait(8 - (bar.sizeDelta.x - 0.4f) / 18.1f * 8 + 0.3f);
		Assert.Equal(18.5f, bar.sizeDelta.x);
		Assert.True(Showing("PlotA/UI/PaperWork"));
		Assert.True(Showing("PlotA/PaperWork"));
		Player.Wait(10.5f);
		// Two reminders are logged in the 10.5 seconds after the paperwork shows.
		Assert.Equal(2, Logged("Plot paperWork Reminder"));
	}

	[Fact]
	public void SignOffParksTheVanIdleMovesThePlotOnAndFinishesTheHouse()
	{
		SkipIntro();
		Send(Task.Floor, 0);
		// 13 seconds covers the 5 seconds used above to arrive plus the 8-second stage.
		Player.Wait(13);
		SignOff("PlotA");
		Plot plot = Find("PlotA").GetComponent<Plot>();
		// Sign-off moves the plot to walls and hides the paperwork; within 6 seconds the van is
		// back in space5 and can be selected again, and one empty reminder follows within 4 more
		// seconds.
		Assert.Equal(Task.Walls, plot.NextTask);
		Assert.False(Showing("PlotA/UI/PaperWork"));
		Player.Wait(6);
		Assert.True(Near(VanOf(Task.Floor).transform, "carpark/space5"));
		Select(Task.Floor);
		Assert.True(VanOf(Task.Floor).transform.FindChild("UI").gameObject.activeSelf);
		Player.Wait(4);
		Assert.Equal(1, Logged("Plot Empty Reminder"));

		// Each later trade gets 14 seconds to arrive and build before sign-off; after the finishes
		// the plot is Complete, logged once, and voice30 plays.
		foreach (Task trade in new[] { Task.Walls, Task.Roof, Task.Services, Task.Finishes })
		{
			Send(trade, 0);
			Player.Wait(14);
			SignOff("PlotA");
		}
		Assert.Equal(Task.Complete, plot.NextTask);
		Assert.Equal(1, Logged("Plot Complete"));
		Assert.Equal("voice30", Voice());
	}

	[Fact]
	public void CompleteStopsTheTimerAndPlaysTheSummaryWithTheTotalCost()
	{
		SkipIntro();
		Send(Task.Floor, 0);
		Player.Wait(13);
		SignOff("PlotA");
		Send(Task.Walls, 0);
		// The roof goes to the second plot out of turn, which leaves PlotB at 9000 in the summary.
		Send(Task.Roof, 1);
		Player.Wait(14);
		SignOff("PlotA");
		Gaze(complete);
		string time = Shown("MainCanvas/Time/Value");
		// The time is frozen once complete is gazed: between 00:10 and 00:59, and unchanged after
		// the summary's clips 19 to 23.
		Assert.Matches(@"^00:[1-5]\d$", time);
		Player.Wait(1.5f);
		for (int clip = 19; clip <= 23; clip++, Player.Wait(3))
			Assert.Equal("voice" + clip, Voice());
		Assert.True(Showing("MainCanvas/Panel"));
		Assert.Equal(9000, Cost("PlotB"));
		// The final figure is the three plot costs summed, with a pound sign and no decimals.
		Assert.Equal("£" + (Cost("PlotA") + Cost("PlotB") + Cost("PlotC")).ToString("0"), Shown("MainCanvas/Panel/Final/Value"));
		Assert.Equal(time, Shown("MainCanvas/Time/Value"));
	}

	[Fact]
	public void ResetBringsBackTheStart()
	{
		// After partial play and complete, reset must put back five parked vans, a £0 clear bar
		// and still house, 00:00, a hidden panel, the red skip button with its first label and the
		// intro from voice0.
		Player.Wait(3);
		Gaze(skipButton);
		Send(Task.Floor, 0);
		Send(Task.Walls, 0);
		Player.Wait(5);
		Gaze(complete);
		Gaze(reset);

		Assert.Equal(5, Object.FindObjectsOfType<Van>().Length);
		for (int i = 1; i <= 5; i++)
			Assert.Contains(Object.FindObjectsOfType<Van>(), v => Near(v.transform, "carpark/space" + i));
		Assert.Equal("£0", Shown("PlotA/UI/Cost"));
		Assert.Equal(Color.clear, Find("PlotA/UI/FG").GetComponent<Image>().color);
		Assert.False(Find("PlotA/LPHouse").GetComponent<Animation>().isPlaying);
		Assert.Equal("00:00", Shown("MainCanvas/Time/Value"));
		Assert.False(Showing("MainCanvas/Panel"));
		Assert.Equal(Color.red, Find("SkipButton").GetComponent<Renderer>().material.color);
		Assert.Equal("SKIP\nINTRO", Find("SkipButton/SkipText").GetComponent<TextMesh>().text);
		Assert.Null(Voice());
		Player.Wait(2.5f);
		Assert.Equal("voice0", Voice());
	}

	[Fact]
	public void RecenterSaysThereIsNoHeadsetAndExitLoadsTheLevelAfresh()
	{
		Gaze(recenter);
		Assert.Equal(1, Logged("Recenter Tracking (No VR though)"));
		GameManager before = Object.FindObjectOfType<GameManager>();
		// Exit removes the first GameManager, which Unity then treats as false, and the fresh
		// level has a new GameManager, five vans and the cursor locked again.
		Player.Key(KeyCode.Escape);
		Gaze(exit);
		Assert.Equal(1, Logged("Exit to Menu here."));
		Assert.False(before);
		Assert.NotNull(Object.FindObjectOfType<GameManager>());
		Assert.Equal(5, Object.FindObjectsOfType<Van>().Length);
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
	}

	[Fact]
	public void TheCursorIsLockedAtStartAndEscapeFreesIt()
	{
		// Locked at start; Escape sets the lock mode to None.
		Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
		Player.Key(KeyCode.Escape);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}
}
