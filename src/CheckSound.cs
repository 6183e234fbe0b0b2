/*
 * Music check that returns false whatever the state.
 */
using UnityEngine;

public class CheckSound
{
	public static bool IsMusicPlaying()
	{
		return false;
	}
}
