using UnityEngine;

/// <summary>
/// Holds a worker's colour and applies it to the renderers of its direct children whenever `Colour`
/// is set.
/// </summary>
public class Worker : MonoBehaviour {
	
	private enum State
	{
		Idle,
		Moving,
		Working,
		Waiting
	}
	
	private State state;
	
	private Color colour;
	public Color Colour
	{
		get
		{
			return colour;
		}
		set
		{
			colour = value;
			setColour();
		}
	}
	
	private void setColour()
	{
		// Only direct children are visited, and each one must have a Renderer.
		foreach(Transform t in transform)
		{
			Renderer rend = t.GetComponent<Renderer>();
			rend.material.color = colour;
		}
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
