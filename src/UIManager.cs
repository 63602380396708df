/*
 * Empty MonoBehaviour whose constructor does nothing.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
	public UIManager ()
	{
		
	}
}
