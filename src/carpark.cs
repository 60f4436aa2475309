/*
 * Holds the five car park bays, ordered nearest-first to the waiting point. `getFreeSpace` gives
 * out the closest bay still marked free, and `Reset` frees them all.
 */
using UnityEngine;
using System.Collections;

public class carpark : MonoBehaviour 
{
	parkingSpace[] spaces;
	public static Vector3 WaitingPoint;

	// Use this for initialization
	public void Awake () 
	{
		spaces = new parkingSpace[5];
		// Child 0 is skipped; children 1 to 5 must carry `parkingSpace` components.
		spaces[0] = transform.GetChild(1).GetComponent<parkingSpace>();
		spaces[1] = transform.GetChild(2).GetComponent<parkingSpace>();
		spaces[2] = transform.GetChild(3).GetComponent<parkingSpace>();
		spaces[3] = transform.GetChild(4).GetComponent<parkingSpace>();
		spaces[4] = transform.GetChild(5).GetComponent<parkingSpace>();

		// Must be set before sorting, because the comparer measures distance to this static point.
		WaitingPoint = transform.FindChild("WaitingPoint").position;
		System.Array.Sort(spaces, new parkCompare());
	}

	private class parkCompare : System.Collections.IComparer
	{
		int System.Collections.IComparer.Compare ( System.Object x, System.Object y )
		{
			float a = (((parkingSpace) x).transform.position - WaitingPoint).sqrMagnitude;
			float b = (((parkingSpace) y).transform.position - WaitingPoint).sqrMagnitude;

			// Squared distances order the same way as real distances without a square root.
			if (a > b) return 1;
			if (a < b) return -1;
			return 0;
		} 
	}
	
	public parkingSpace getFreeSpace()
	{
		foreach(parkingSpace space in spaces)
		{
			if (space.isFree)
				return space;
		}
		// Returns null once every bay is taken.
		return null;	
	}
	
	public void Reset()
	{
		foreach(parkingSpace space in spaces)
		{
			space.isFree = true;
		}
	}
}
