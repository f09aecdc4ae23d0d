using UnityEngine;

public class PluginController : MonoBehaviour {

	public GUIText texto;

	// Use this for initialization
	void Start () {

		// Has no effect, since Share has an empty body.
		HookBridge.Share();

	}
	
	// Update is called once per frame
	void Update () {

	}
}
