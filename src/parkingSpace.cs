using UnityEngine;

public class parkingSpace: MonoBehaviour {

	private bool _isFree = true;

	public bool isFree
	{
		get
		{
			return _isFree;
		}
		set
		{
			_isFree = value;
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
