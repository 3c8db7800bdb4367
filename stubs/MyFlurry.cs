// Plain stand-in of the analytics wrapper: the service can't be reached here, so each event is
// only written to the log.
using UnityEngine;

public static class MyFlurry
{
	public static void level_FirstWin (int level)
	{
		Debug.Log ("Flurry event: level_FirstWin " + level);
	}
}
