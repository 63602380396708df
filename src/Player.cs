/*
 * Exposes the last constructed Player's position and facing through static members.
 */
using UnityEngine;

public class Player : MonoBehaviour {

	public Player()
	{
		instance = this;
	}


	public static Player instance { get; private set;}
	public static Vector3 position
	{
		get
		{
			return instance.transform.position;
		}
	}
	
	public static Vector3 forward
	{
		get
		{
			return instance.transform.forward;
		}
	}
}
