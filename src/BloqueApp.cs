/*
 * Holds the URL that ControladorApps opens when this app block is tapped.
 */
using UnityEngine;

public class BloqueApp : MonoBehaviour {

	public string url;
}
