/*
 * Forwards messages to the Unity console only while IsDebug is true.
 */
using UnityEngine;

public class DebugUtil {

	public static bool IsDebug = false;

	public static void Log(object message) 
	{
		if (IsDebug) 
		{
			Debug.Log (message);
		}
	}

	public static void OnThrowException(object message) 
	{
		Log ("Exception: " + message);
	}
}
