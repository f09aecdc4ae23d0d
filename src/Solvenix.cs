/*
 * Loads the scene named Main when its private iniciar method runs.
 */
using UnityEngine;

public class Solvenix : MonoBehaviour {

	void iniciar () {
		
		Application.LoadLevel("Main");
		
	}

}
