/*
 * Runs a modal notice that blocks other input through GameManager.popup, which Start sets. Update
 * raycasts a single touch against the Aviso layer and dispatches by collider name. Close and
 * Continue both play the aviso animation through Util, reveal any FondoBlanco-tagged object, clear
 * the popup flag, store 1 under the PlayerPrefs key avisado and destroy the notice. Exit quits the
 * application and Contacto opens a web page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Aviso : MonoBehaviour {
	
	bool botonApretado = false;
	bool contactoAbierto = false;
	
	
	void Start(){
		GameManager.popup = true;
	}
	
	void Update() {
		// After Contacto the flag is cleared once the finger is lifted.
		if(Input.touchCount == 0 && contactoAbierto){
			botonApretado = false;
			contactoAbierto = false;
		}
		if(Input.touchCount == 1 && !botonApretado){
			Touch toque = Input.GetTouch(0);
			Vector3 posicionTouch = toque.position;
			// A zero direction makes the raycast a point test at the touch's world position,
			// limited to the Aviso layer.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(posicionTouch),Vector2.zero ,10f,1 << LayerMask.NameToLayer("Aviso"));
			if(hit.collider){
				switch (hit.collider.name){
					case "BotonCerrar":
						StartCoroutine(continuar());
						break;
					case "BotonContinuar":
						StartCoroutine(continuar());
						break;
					case "BotonSalir":
						salir();
						break;
					case "Contacto":
						contacto();
						contactoAbierto = true;
						break;
				}
			// The flag is set after any hit on that layer, so a held touch presses a button only once.
			botonApretado = true;
			}
		}
	}
	
	IEnumerator continuar(){
		Util.instancia.animacion(this.gameObject,"aviso",-1);
		// Waits the full clip length so the notice stays on screen until its animation ends.
		yield return new WaitForSeconds(this.animation["aviso"].length);
		GameObject fondoBlanco = GameObject.FindGameObjectWithTag("FondoBlanco");
		if(fondoBlanco!=null){
			fondoBlanco.GetComponent<FondoBlanco>().mostrar();
		}
		GameManager.popup = false;
		PlayerPrefs.SetInt("avisado",1);
		
		Destroy(this.gameObject);
	}
	
	void salir(){
		print("entro salir");
		Application.Quit();
	}
	
	void contacto(){
		print("entro contacto");
		try{
			Application.OpenURL("http://www.sample-studio.example/contacto/");
		}
		catch(UnityException e){
		}

	}
}
