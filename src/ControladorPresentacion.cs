using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControladorPresentacion : MonoBehaviour {
		
		public static ControladorPresentacion instancia = null;
		public GameObject botonLogin;
		public GameObject botonJugar;
		
		void Awake ()
		{
				if (instancia == null) {
						instancia = this;
				}
		}
		
		void Start ()
		{
				Instantiate (Resources.Load ("fondoBlanco"));
		}
		
		public void inicio ()
		{
				pedirLogueo ();
				HeaderPrincipal.habilitar ();
				Util.instancia.animacion (ControladorJuego.instancia.gameObject, "mostrarGUIJuego", -1);
		}
		
		public void animar ()
		{
				StartCoroutine (animacionPresentacion ());
		}
		
		private IEnumerator animacionPresentacion ()
		{
				Util.instancia.animacion (gameObject, "presentacion", 1);
				yield return new WaitForSeconds (animation ["presentacion"].length);
				Util.instancia.animacion (gameObject, "tituloIdle", 1);
		}
		
		/// <summary>
		/// Format keeps digits from year down to ten-thousandths of a second, so these strings sort
		/// in time order.
		/// </summary>
		public static string GetTimestamp (DateTime value)
		{
				return value.ToString ("yyyyMMddHHmmssffff");
		}
		
		/*
		 * Esto controla que no raifamente pueda recibir un regalo. Solo puede accederse a esto 
		 * si se abre el juego para atras, por ejemplo pasandolo a segundo plano y poniendo la hora del dispositivo hacia atras. 
		 * De cualquier manera, se considerara muy raro este evento, 
		 * pero si llegara a pasar, consideramos que de todas maneras la caminata del usuario vale mucho mas de lo que le estamos regalando
		 * */
		private bool checkRegalo ()
		{
				// A missing "last" key reads as 0, so the first ever launch always grants the
				// gift.
				int last = PlayerPrefs.GetInt ("last");
				// Seconds since the Unix epoch in UTC; the int holds values up to 2147483647
				// seconds.
				int now = (int)DateTime.UtcNow.Subtract (new DateTime (1970, 1, 1)).TotalSeconds;
				// The gift needs strictly more than 86400 seconds (24 hours) since the last one,
				// e.g. last=1000 gives a gift from now=87401 onward. The timestamp is saved only
				// when the gift is granted.
				if (now - last > GameManager.TIEMPO_REGALO) {
						PlayerPrefs.SetInt ("last", now);
						return true;
				}
				return false;
		}
		
		public void inicializar ()
		{
				if (ControladorCamara.instancia.cambiarCamara (gameObject)) {
						HeaderPrincipal.habilitar ();
						Util.instancia.animacion (Camera.main.gameObject, "colorCamara", -1);
				}
		}
		
		private void pedirLogueo ()
		{
				botonLogin.GetComponent<ControladorLogin> ().determinarAccion ();
		}
		
		void Update ()
		{
				// Input is handled only while the camera sits at X 0, the title screen position.
				if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION) {
						if (Input.GetKeyDown (KeyCode.Escape) && ControladorCamara.cambiar && !GameManager.popup) {
								cerrarApp ();
						}
						if (Input.touchCount == 1) {
								Touch touch = Input.GetTouch (0);
								RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);
								if (hit.collider) {
										GameObject o = hit.collider.gameObject;
										// Taps are ignored while either popup flag is set or
										// clicks are disabled, so buttons under an open popup do
										// not fire.
										if (touch.phase == TouchPhase.Began && GameManager.clickHabilitado && !GameManager.popup && !GameManager.popup2) {
												switch (o.name) {
												case "BotonJugar":
														// On a gift day the tap opens the gift instead of
														// the categories; the next tap, no longer eligible,
														// goes on to the categories.
														if (checkRegalo ()) {
																Instantiate (Resources.Load ("regalo"));
														} else {
																StartCoroutine (Util.instancia.button (o, ControladorCategorias.instancia.inicializar ())); 
														}
														break;
												case "BotonMasJuegos":
														StartCoroutine (Util.instancia.button (o, ControladorApps.instancia.inicializar ()));
														break;
												case "BotonAviso":
														Instantiate (Resources.Load ("Aviso"));
														break;
												}
										}
								}
						}
				}
		}

		public void cerrarApp ()
		{
				Instantiate (Resources.Load ("PopupSalir"));
		}
		
		public void mostrarPopupLogin ()
		{
				Instantiate (Resources.Load ("PopupLogin"));
		}
}
