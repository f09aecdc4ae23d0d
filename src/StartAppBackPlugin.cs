using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour {

	public StartAppBackPlugin () {
	}
	
	// Use this for initialization
	void Start () {
		StartAppWrapper.loadAd();
	}
	
	// Update is called once per frame
	void Update () { 
		// The back key goes to StartApp first. The app quits only when StartApp returns false.
		if(Input.GetKeyUp(KeyCode.Escape)){
			if(StartAppWrapper.onBackPressed(gameObject.name)==false){
				exit();
			}
		}		
	}
	
	private void exit(){
		Application.Quit();
	}
}
