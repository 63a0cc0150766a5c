/*
 * Bobs the object up and down on a sine wave around an anchor position, while x and z stay fixed
 * to that anchor.
 */
using UnityEngine;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class BounceObject : MonoBehaviour 
{
	public float heightMultiplier = 0.2f;
	public float frequencyMultiplier = 1.0f;
	
	public bool StartBouncing = true;
	
	bool doBouce;
	Vector3 originalposition;
	Vector3 newPosition;
	
	void Start () 
	{
		if ( StartBouncing )
		{
			EnableBounce();
		}
	}
	
	/// <summary>
	/// Re-anchors at the current position on every call, so enabling again mid-bounce keeps that
	/// offset as the new centre.
	/// </summary>
	public void EnableBounce()
	{
		originalposition = transform.position;
		doBouce = true;
	}
	
	public void DisableBounce()
	{
		doBouce = false;
	}
	
	/// <summary>
	/// Sets all three axes from the anchor, so any other x or z movement is overwritten while
	/// bouncing; with heightMultiplier 0.2, y swings between anchor − 0.2 and anchor + 0.2.
	/// </summary>
	void Update () 
	{
		if ( doBouce ) 
		{	
			newPosition.x = originalposition.x;
			newPosition.y = originalposition.y + Mathf.Sin(Time.time * frequencyMultiplier) * heightMultiplier;
			newPosition.z = originalposition.z;
			
			transform.position = newPosition;
		}
	}
}
