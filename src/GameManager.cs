/*
 * Runs a guided construction game: five task-coloured vans are spawned into the car park, and the
 * player sends them to three plots. A scripted voice intro plays first, then `introStage` gates
 * which van selections and destinations are accepted. Input arrives through `selectVan`,
 * `setVanDestination`, `startWork`, `showPaperwork`, `sendVanHome` and `parkedUp`. Voice clips are
 * chained by handing `AudioComplete` back to `playVoice`, with `audioIndex` as the clip counter.
 * `plotComplete` stops the timer after three plots and starts the closing clips, which lead to the
 * score panel.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	public GameObject van_prefab;

	private AudioManager AM;
	private UIManager UIM;
	/// <summary>
	/// Sorted in `Start` so that array index matches plot order; the `which` values received from
	/// vans and UI index into this array.
	/// </summary>
	private Plot[] plots;
	private Van[] vans;
	private carpark carPark;
	private bool introMode;
	private int introStage;
	/// <summary>
	/// `waiting` and `waitTime` give a two-second delay before the first clip. `Update` plays a
	/// clip only when `stageIndex` differs from `currentIndex`.
	/// </summary>
	private bool waiting;
	private float waitTime;
	private int stageIndex;
	private int currentIndex;
	private int audioIndex;
	private Van selectedVan;
	private int plotsComplete;

	private bool timing;
	private float time;
	// Use this for initialization
	void Start () {
		AM = FindObjectOfType<AudioManager>();
		UIM = FindObjectOfType<UIManager>();
		plots = FindObjectsOfType<Plot>();
		// Sorting must happen before any caller passes a plot index.
		System.Array.Sort(plots, new plotCompare());
		carPark = FindObjectOfType<carpark>();

		// Each `createVan` call claims the nearest free car park space, so spawn order decides
		// which task gets which bay.
		vans = new Van[5];
		vans[0] = createVan(carPark.getFreeSpace(), Plot.Task.Finishes);
		vans[1] = createVan(carPark.getFreeSpace(), Plot.Task.Services);
		vans[2] = createVan(carPark.getFreeSpace(), Plot.Task.Roof);
		vans[3] = createVan(carPark.getFreeSpace(), Plot.Task.Walls);
		vans[4] = createVan(carPark.getFreeSpace(), Plot.Task.Floor);

		waiting = true;
		waitTime = 2.0f;
		stageIndex = 0;
		currentIndex = 0;
		audioIndex = 0;

		introMode = true;
		introStage = 0;

		time = 0f;
		timing = false;

		plotsComplete = 0;
	}
	
	private class plotCompare : System.Collections.IComparer
	{
		int System.Collections.IComparer.Compare ( System.Object x, System.Object y )
		{
			Plot f = (Plot) x;
			Plot g = (Plot) y;
			// Orders plots by the char code of the fifth name character, so every plot name needs
			// at least five characters.
			return f.name[4] - g.name[4]; 
		} 
	}

	public void selectVan(Van v)
	{
		if (introMode)
		{
			// Stage 0 is the intro voice-over and stage 10 follows all plots completing; selection
			// is ignored in both.
			if (introStage == 0 || introStage == 10) return;
			if (introStage == 1 && v != null && v.Task != Plot.Task.Floor)
			{
				Debug.Log("selectVan intro [7]");
				AM.playVoice(null, 7, null, 10);
				return;
			}else if (introStage == 1 && v != null)
			{
				introStage = 2;
			}
				
				
			if (introStage == 2)
			{
				// Deselecting at stage 2 drops back to stage 1 and still falls through to hide the
				// current van's UI.
				if (v == null) introStage = 1;
				if (v != null && v.Task != Plot.Task.Floor)
				{
					introStage = 1;
					Debug.Log("selectVan intro [7]");
					AM.playVoice(null, 7, null, 10);
					if (selectedVan != null) selectedVan.hideUI();
					selectedVan = null;
					return;
				}
			}
			

		}

		// Switching vans hides the old van's UI before showing the new one; passing null just
		// clears the selection.
		if (selectedVan != v)
		{
			if (selectedVan != null) selectedVan.hideUI();
			selectedVan = v;
			if (selectedVan != null) selectedVan.showUI();
		}
	}

	public void Skip()
	{
		// Jumps past the intro clips 0..4 so the next AudioComplete lands on clip 6 and stops the
		// chained playback; during the opening wait no voice plays yet, so it is called here.
		if (audioIndex < 5) 
		{
			audioIndex = 5;
			// `stageIndex` 2 sends `Update`'s switch to its default branch, so clip 0 is never
			// started after a skip.
			stageIndex = 2;
			if (waiting) AudioComplete();
			else AM.Skip();
		}
	}
	
	public void ResetTracker()
	{
		if (UnityEngine.VR.VRSettings.enabled)
		{
			UnityEngine.VR.InputTracking.Recenter();
			Debug.Log("Recenter Tracking");
		}
		else
		{
			Debug.Log("Recenter Tracking (No VR though)");
		}
	}
	
	/// <summary>
	/// Places the prefab exactly on the bay's transform, then hands the bay to the van as its
	/// destination.
	/// </summary>
	private Van createVan(parkingSpace parkingSpace, Plot.Task task)
	{
		GameObject van = Instantiate(van_prefab) as GameObject;
		van.transform.position = parkingSpace.transform.position;
		van.transform.rotation = parkingSpace.transform.rotation;
		Van script = van.GetComponent<Van>();
		script.Task = task;
		script.setDestination(parkingSpace);
		return script;
	}
	
	public void Exit()
	{
		Debug.Log ("Exit to Menu here.");
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// Mirrors `Start`. The car park is reset before vans are rebuilt so that `getFreeSpace` hands
	/// out the same bays again.
	/// </summary>
	public void Reset()
	{
		AM.Reset();
		carPark.Reset();
		UIM.Reset();
		
		for(int i = 0; i < 5;i++)
		{
			Destroy(vans[i].gameObject);
		}
		
		vans[0] = createVan(carPark.getFreeSpace(), Plot.Task.Finishes);
		vans[1] = createVan(carPark.getFreeSpace(), Plot.Task.Services);
		vans[2] = createVan(carPark.getFreeSpace(), Plot.Task.Roof);
		vans[3] = createVan(carPark.getFreeSpace(), Plot.Task.Walls);
		vans[4] = createVan(carPark.getFreeSpace(), Plot.Task.Floor);

		foreach(Plot p in plots)
		{
			p.Reset();
		}
		
		waitTime = 2.0f;
		stageIndex = 0;
		currentIndex = 0;
		waiting = true;
		audioIndex = 0;

		introMode = true;
		introStage = 0;
		time = 0f;
		timing = false;
		plotsComplete = 0;

		FindObjectOfType<SkipButton>().resetButton();
		// Calls the fade's `Start` directly to replay its opening fade.
		FindObjectOfType<VRStandardAssets.Utils.VRCameraFade>().Start();
	}
	
	// Update is called once per frame
	void Update () {
		if (timing) 
		{
			time += Time.deltaTime;
			UIM.setTime(time);
		}
		// When the countdown passes zero, `stageIndex` becomes 1, and the block below starts clip
		// 0 in the same frame.
		if (waiting)
		{ 
			waitTime -= Time.deltaTime;
			if (waitTime < 0.0f) 
			{
				stageIndex++;
				waiting = false;
				waitTime = 0.0f;
			}	

		}
		
		// `currentIndex` records the handled stage, so each stage change acts only once.
		if(stageIndex != currentIndex)
		{
			switch(stageIndex)
			{
			case 1:
				Debug.Log("GM: Update audioIndex 1");
				AM.playVoice(null, audioIndex, AudioComplete, 10);
				break;
			default:
				break;
			}
			currentIndex = stageIndex;
		}
		

	}
	
	public  void parkedUp(Van v)
	{
		if (introMode && v.Task == Plot.Task.Floor && introStage == 6)
		{
			Debug.Log("GM: parkedUp 12");
			AM.playVoice(null, 12, null, 10);
			introStage = 7;
		}
	}
	
	public void Complete()
	{
		plotComplete(plots[0]);
		plotComplete(plots[1]);
		plotComplete(plots[2]);
	}
	
	private void AudioComplete()
	{
		// Example of the final sequence: `plotComplete` plays clip 19; here it steps 20 (scores
		// shown), 21, 22, then 23 plays with no callback and the chain stops.
		audioIndex++;

		if (audioIndex != 6  && audioIndex != 23) 
		{
			Debug.Log ("GM: AudioComplete step [" + audioIndex + "]");
			AM.playVoice(null, audioIndex, AudioComplete, 10);

			if(audioIndex == 20)
				UIM.showScores(new float[] {0,0,0,0,0}, new float[] {0,0,0,0,0});

		}
		else
		{
			
			// Clip 6 ends the intro chain and unlocks van selection with `introStage` 1.
			if (audioIndex == 6) 
			{
				Debug.Log ("GM: AudioComplete first stop [" + audioIndex + "]");
				AM.playVoice(null, audioIndex, null, 10);
				introStage = 1;
			}
			
			if (audioIndex == 23) 
			{
				Debug.Log ("GM: AudioComplete second stop [" + audioIndex + "]");
				AM.playVoice(null, audioIndex, null, 11);
			}
			
			
		}
	}
	
	public void vanWaiting(Van v)
	{

	}

	/// <summary>
	/// RGB values are divided by 255 to fit Color's 0–1 range; the roof case uses Color32, which
	/// converts implicitly.
	/// </summary>
	public static Color makeColour(Plot.Task value)
	{
		switch(value)
		{
		case Plot.Task.Floor:
			return new Color(210f/255,82f/255,0);
		case Plot.Task.Walls:
			return new Color(0,0.5f,27f/255);
		case Plot.Task.Roof:
			return new Color32(12,96,133,255);
		case Plot.Task.Services:
			return new Color(0.25f,0,0.5f);
		case Plot.Task.Finishes:
			return new Color(179f/255,182f/255,0);
		default:
			return Color.grey;
		}
	}
	
	public void setVanDestination(int which)
	{
		if (introMode) 
		{
			// Until the first van is sent only plot 0 is an accepted destination; other plots replay
			// clip 7 and the van is not sent.
			if (introStage <= 2 && which != 0)
			{
				Debug.Log ("GM: setVanDestination intro [7]");
				AM.playVoice(null, 7, null, 5);
				return;
			}
			else if (introStage == 2 && which == 0)
			{
				Debug.Log ("GM: setVanDestination intro [8]");
				AM.playVoice(null, 8, null, 10);
				introStage = 3;
			}
			// Sending the Walls van to plot 0 after the first van has been sent starts the game
			// timer.
			if (introStage > 2 && selectedVan != null && selectedVan.Task == Plot.Task.Walls && which == 0)
			{
				Debug.Log ("GM: setVanDestination intro [13]");
				AM.playVoice(null, 13, null, 11);
				introStage = 8;
				timing = true;
			}
		}
		

		// Only a selected van moves; the selection is always cleared afterwards.
		if (selectedVan != null) 
		{
			selectedVan.setDestination(which, plots[which].WaitingPoint);
			selectedVan.hideUI();
			selectedVan = null;
		}
	}
	
	public void showPaperwork()
	{
		if (introMode && introStage == 4)
		{
			Debug.Log ("GM: showPaperwork intro [10]");
			AM.playVoice(null, 10, null, 10);
			introStage = 5;
		}
	}
	
	public void startWork(Van v, int which)
	{
		if (introMode && introStage == 3)
		{
			Debug.Log ("GM: startWork intro [9]");
			AM.playVoice(null, 9, null, 10);
			introStage = 4;
		}
		
		plots[which].startTask(v);
	}
	
	Vector3 getPlotWaitingPoint(int which)
	{
		return plots[which].WaitingPoint;
	}
	
	/// <summary>
	/// -1 means the car park. A plot with no free space also falls back to the car park, which can
	/// itself return null when full.
	/// </summary>
	public parkingSpace getParking(int which)
	{
		if (which != -1)
		{
			parkingSpace space = plots[which].getFreeSpace();
			if (space != null) return space;
		}
		
		return carPark.getFreeSpace();
	}
	
	/// <summary>
	/// Order checks apply only to plots; returning to the car park (-1) always passes.
	/// </summary>
	public bool checkOrder(Van van, int whichPlot)
	{
		if (whichPlot != -1)
			return plots[whichPlot].nextTest(van);
		else
			return true;
	}
	public void sendVanHome(Van v, bool jobDone)
	{
		if (introMode && introStage == 5 && jobDone)
		{
			Debug.Log ("GM: sendVanHome intro [11]");
			AM.playVoice(null, 11, null, 10);
			introStage = 6;
		}
		
		// -1 with the car park's static waiting point sends the van back to the lot.
		v.setDestination(-1, carpark.WaitingPoint);

		if (jobDone == false) 
		{
			Debug.Log ("GM: sendVanHome job not done [15]");
			AM.playVoice(null, 15, null, 5);
		}

	}

	public void plotComplete(Plot plot)
	{
		plotsComplete++;
		// The third completion, from any mix of plots, sets `audioIndex` to 19 for the closing
		// chain. It adds the three plot costs and stops the timer.
		if(plotsComplete == 3)
		{
			audioIndex = 19;
			Debug.Log ("GM: plotComplete all Three [" + audioIndex + "]");
			AM.playVoice(null, audioIndex, AudioComplete, 10);
			UIM.setCost(plots[0].PlotCost + plots[1].PlotCost + plots[2].PlotCost);
			timing = false;
			introStage = 10;
		}
	}
}
