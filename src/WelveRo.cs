/*
 * Plays a timed intro: after 1.5 s it starts intro, blinks caiman twice, then plays introFin and
 * waits its length before loading the Main scene.
 */
using UnityEngine;
using System.Collections;

public class WelveRo : MonoBehaviour {

	public GameObject caiman;
	
	void Start () {
	
		StartCoroutine(crearAnimacion());
	}
	
	IEnumerator crearAnimacion(){
		yield return new WaitForSeconds(1.5f);
		Util.instancia.animacion(this.gameObject,"intro",1);
		yield return new WaitForSeconds(0.5f);
		Util.instancia.animacion(caiman,"parpado",1);
		yield return new WaitForSeconds(1f);
		Util.instancia.animacion(caiman,"parpado",1);
		yield return new WaitForSeconds(2f);
		Util.instancia.animacion(this.gameObject,"introFin",1);
		yield return new WaitForSeconds(this.animation["introFin"].length);
		Application.LoadLevel("Main");
	}
}
