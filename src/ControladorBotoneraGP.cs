/*
 * Handles the presentation screen's rate, achievements and leaderboard buttons. A touch that
 * begins on one of them starts boton. boton blocks other clicks through
 * GameManager.clickHabilitado, plays the button's animation and a sound, and waits for the "boton"
 * clip. It then starts the named coroutine by string.
 */
using UnityEngine;
using System.Collections;

public class ControladorBotoneraGP : MonoBehaviour
{
	void Update ()
	{
		if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION)
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			if (hit2D.collider) {
				GameObject Boton = hit2D.collider.gameObject;
				if (touch.phase == TouchPhase.Began) {							
					switch (hit2D.collider.name) {

					case "BotonRate":
						StartCoroutine (boton (Boton, "cargarRate"));
						break;
					case "BotonLogros":
						StartCoroutine (boton (Boton, "cargarLogros"));
						break;
					case "BotonRanking":
						StartCoroutine (boton (Boton, "cargarRanking"));
					break;
					default:
						break;
					}
				}
			}
		}
	}
	IEnumerator boton (GameObject o, string metodo)
	{
		GameManager.clickHabilitado = false;
		o.animation.Play ();
		ReproducirSonido.sonido(Sounds.instancia.sonidoGenerico,transform.position);
		yield return new WaitForSeconds (o.animation ["boton"].length);
		// Starting a coroutine by name requires the string to match cargarRate, cargarLogros or
		// cargarRanking exactly.
		StartCoroutine (metodo);		
		GameManager.clickHabilitado = true;
	}
	IEnumerator cargarRate ()
	{
		if (!Application.isEditor)
		{
			try{
				Application.OpenURL(GameManager.urlAndroidStore);
			}catch(UnityException){}			
		}
		yield return null;
	}
	
	IEnumerator cargarLogros ()
	{
		if (GameManager.logueado) {
			Social.ShowAchievementsUI ();
		} else {
			ControladorPresentacion.instancia.mostrarPopupLogin ();
		}
		yield return null;
	}
	
	IEnumerator cargarRanking ()
	{	if (!Application.isEditor) {
			// When not logged in, the login popup is shown instead of the leaderboard; in the
			// editor nothing happens.
			if (GameManager.logueado) {
				((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.tablaClasificacion); // specify a specific leaderboard to show  
			} else {
				ControladorPresentacion.instancia.mostrarPopupLogin ();
			}
		}
		yield return null;
	}
}
