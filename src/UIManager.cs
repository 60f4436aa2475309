/*
 * Shows the running game time and final cost on the main canvas and toggles the score panel. Van
 * clicks and gaze misses are routed to `GameManager.selectVan`. `Start` finds the child texts by
 * name before calling `Reset`, which needs them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	GameManager GM;
	public Canvas MainCanvas;
	RectTransform panel;
	Text[] costs;
	Text[] times;
	Text time;
	Text cost;

	// Use this for initialization
	void Start () {
		GM = FindObjectOfType<GameManager>();
		
		costs = new Text[5];
		times = new Text[5];
		
		time = MainCanvas.transform.FindChild("Time").FindChild("Value").GetComponent<Text>();
		panel = MainCanvas.transform.FindChild("Panel") as RectTransform;

		cost = panel.FindChild("Final").FindChild("Value").GetComponent<Text>();
		
		Reset();

		// Looking at nothing deselects the current van.
		FindObjectOfType<VRStandardAssets.Utils.VREyeRaycaster>().OnNothingHit += deselectVan;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void vanClicked(Van v)
	{
		GM.selectVan(v);
	}
	
	
	public void deselectVan()
	{
		GM.selectVan(null);
	}
	
	/// <summary>
	/// Only reveals the panel; both arrays are ignored.
	/// </summary>
	public void showScores(float[] costs, float[] times)
	{
		panel.gameObject.SetActive(true);
	}
	
	public void hideScores()
	{
		panel.gameObject.SetActive(false);
	}
	
	public void Reset()
	{
		setTime(0.0f);
		hideScores();
	}
	
	public void setTime(float value)
	{
		// Truncates to whole seconds: 125.7 becomes 125, shown as "02:05".
		int val = (int)value;
		int minutes =  val/ 60;
		time.text = minutes.ToString("00") + ":" + (val%60).ToString("00");
	}
	
	public void setCost(float value)
	{
		// Formatted with no decimals, so 1234.6 shows as "£1235".
		cost.text = "£"+value.ToString("0");
	}
	
}
