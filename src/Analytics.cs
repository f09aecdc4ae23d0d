/*
 * Logs the loaded scene name, with a fixed prefix, to GoogleAnalytics when an instance exists.
 */
using UnityEngine;

public class Analytics : MonoBehaviour {
	
	void Start() {
		if( GoogleAnalytics.instance ) {
			GoogleAnalytics.instance.LogScreen("Adivina la Palabra_"+Application.loadedLevelName);
		}
	}
}
