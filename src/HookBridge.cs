/*
 * Static Share and ReturnString entry points, both with empty bodies.
 */
using UnityEngine;


public class HookBridge {

	public static void ReturnString()
	{

	}

	public static void Share(){

	}
}
