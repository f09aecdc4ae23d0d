/*
 * Opens the pause screen when the "BotonSettings" object is touched. mostrarSettings raises
 * GameManager.popup and plays "pantallaPausa" on SettingsHandler. It waits for the button
 * animation before taps count again. Both botonApretado and GameManager.popup must be false for a
 * tap to start it.
 */
using System.Collections;
using UnityEngine;

public class ControladorSettings : MonoBehaviour {

		private bool botonApretado;
		
		void Start ()
		{
				botonApretado = false;
		}
		
		void Update ()
		{
				if (Input.touchCount == 1) {
						Touch touch = Input.GetTouch (0);
						RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);
						if (hit.collider) {
								GameObject o = hit.collider.gameObject;
								if (touch.phase == TouchPhase.Began) {
										if (!botonApretado) {
												switch (o.name) {
												case "BotonSettings":
														StartCoroutine (mostrarSettings (o));
														break;
												
												}
										}
								}
						}
				}
		}
		
		private IEnumerator mostrarSettings (GameObject o)
		{
				if (!botonApretado && !GameManager.popup) {
						botonApretado = true;
						GameManager.popup = true;
						Util.instancia.animacion (SettingsHandler.instancia.gameObject, "pantallaPausa", 1);
						yield return new WaitForSeconds (o.animation ["boton"].length * Time.timeScale);
						botonApretado = false;
				}
		}
}
