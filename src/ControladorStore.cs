/*
 * Runs the coin store. inicializar opens it with the "abrirStore" animation and a dark backdrop
 * and raises GameManager.popup. While the camera is at the game position, Update routes taps by
 * tag to redeeming coins for a help, closing, a rewarded video, or the one-time Google Play and
 * Facebook bonuses. Balances live in GameManager.monedas. The bonus methods save the balance and a
 * claimed flag to PlayerPrefs, so their buttons stay hidden on later runs. cerrarStore reverses
 * the animation, restores game input and closes the backdrop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class ControladorStore : MonoBehaviour {
		
		public static ControladorStore instancia = null;
		public AudioClip sonidoMonedas;
		public AudioClip sonidoError;
		public TextMesh monedasNecesarias;
		public GameObject textoTienda;
		public GameObject texto;
		public GameObject botonMostrarVideo;
		public GameObject botonGooglePlay;
		public GameObject botonFacebook;

		/// <summary>
		/// True while a close or video action runs; Update ignores Escape and taps until it is
		/// cleared.
		/// </summary>
		private bool botonApretado;
		/// <summary>
		/// Stops inicializar from opening the store twice and makes cerrarStore do nothing unless
		/// the store is open.
		/// </summary>
		private bool activo;
		private GameObject saldoDisponible;
		private GameObject mensaje;
		private GameObject fondoNegro;
		private string textoMensaje;
		/// <summary>
		/// Counts messages shown; mostrarMensaje compares against it so an older message's timer
		/// never hides a newer one.
		/// </summary>
		private int mensajesMostrados;

		void Awake ()
		{
				if (instancia == null) {
						instancia = this;
				}

				// A stored flag of 1 means that bonus was already claimed, so its button stays
				// hidden.
				if (PlayerPrefs.GetInt ("gplay") == 1) {
						botonGooglePlay.SetActive (false);
				}

				if (PlayerPrefs.GetInt ("facebook") == 1) {
						botonFacebook.SetActive (false);
				}
				
				// The video button starts hidden; mostrarBannerVideo shows it only when a rewarded
				// video is ready and GameManager.videoHabilitado is true.
				botonMostrarVideo.SetActive (false); 
				mostrarBannerVideo ();

				// Saldo Disponible
				saldoDisponible = transform.FindChild ("saldoDisponible").gameObject;
				saldoDisponible.renderer.sortingLayerName = "SuperGUI";
				// Msj Saldo
				mensaje = transform.FindChild ("mensaje").gameObject;
				mensaje.renderer.sortingLayerName = "SuperGUI";
				textoTienda.renderer.sortingLayerName = "SuperGUI";
				texto.renderer.sortingLayerName = "SuperGUI";
				monedasNecesarias.renderer.sortingLayerName = "SuperGUI";
				// Order 50 keeps the price text above the other SuperGUI items, which use the
				// default order, and above the backdrop at -20.
				monedasNecesarias.renderer.sortingOrder = 50;
				mensaje.SetActive (false);
		}
		
		void Start ()
		{
				botonApretado = false;
				monedasNecesarias.text = GameManager.PRECIO_AYUDAS.ToString ();
				setearSaldo ();
				// Refreshes the balance every second so coins earned elsewhere show without
				// reopening the store.
				InvokeRepeating ("setearSaldo", 1, 1);
		}

		public void inicializar ()
		{
				if (!activo) {

						// Ads are initialized only where supported; elsewhere the video button
						// keeps whatever state it had.
						if (Advertisement.isSupported) {
								Advertisement.allowPrecache = true;
								Advertisement.Initialize ("YOUR_GAME_ID", false);
								mostrarBannerVideo ();
						}

						botonApretado = false;
						GameManager.popup = true;
						activo = true;
						Util.instancia.animacion (gameObject, "abrirStore", 1);
						fondoNegro = (GameObject)Instantiate (Resources.Load ("fondoNegro"));
						fondoNegro.GetComponent<FondoNegro> ().PosX = ControladorCamara.POSICION_JUEGO;
						fondoNegro.renderer.sortingLayerName = "SuperGUI";
						// Order -20 keeps the backdrop beneath the store texts placed on SuperGUI
						// at the default order.
						fondoNegro.renderer.sortingOrder = -20;
				}
		}
		
		void Update ()
		{
				if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO) {
						if (Input.GetKeyDown (KeyCode.Escape) && !botonApretado) {
								StartCoroutine (cerrarStore ());
						}
						if (Input.touchCount == 1) {
								Touch touch = Input.GetTouch (0);
								RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);
								if (hit.collider) {
										GameObject o = hit.collider.gameObject;
										if (touch.phase == TouchPhase.Began && !botonApretado) {
												switch (o.tag) {
												case "BotonCanjear":
														StartCoroutine (Util.instancia.button (o, canjear ()));
														break;
												case "CerrarStore":
														StartCoroutine (Util.instancia.button (o, cerrarStore ()));
														break;
												case "MostrarVideo":
														mostrarVideo ();
														break;
												case "incentivoGPlay":
														StartCoroutine (incentivoGPlay ());
														break;
												case "incentivoFace":
														StartCoroutine (incentivoFace ());
														break;

												}
										}
								}
						}
				}
		}
		
		private void mostrarBannerVideo ()
		{
				if (Advertisement.isReady ("rewardedVideoZone") && GameManager.videoHabilitado) {
						botonMostrarVideo.SetActive (true);
				}
		}

		private IEnumerator incentivoGPlay ()
		{
				// Coins are granted and saved together with the "gplay" flag, so the bonus is
				// given once; an OpenURL exception is swallowed and does not stop the reward.
				GameManager.monedas += 150;

				// Intento abrir la URL. Si no me deja, lo ignoro. 
				// No es importante que el juego tenga en cuenta eso
				try {
						Application.OpenURL (GameManager.urlAndroidStore);
				} catch (UnityException) {
				}
				
				botonGooglePlay.SetActive (false);
				PlayerPrefs.SetInt ("gplay", 1);
				PlayerPrefs.SetInt ("monedas", GameManager.monedas);
				yield return null;
		}

		private IEnumerator incentivoFace ()
		{
				GameManager.monedas += 100;

				try {
						Application.OpenURL (GameManager.urlFacebook);
				} catch (UnityException) {
				}
				
				botonFacebook.SetActive (false);
				PlayerPrefs.SetInt ("facebook", 1);
				PlayerPrefs.SetInt ("monedas", GameManager.monedas);
				yield return null;
		}
		
		// Video con recompensa de 100 monedas
		private void mostrarVideo ()
		{
				// botonApretado stays true until habilitarBoton runs through Invoke, so taps are
				// ignored meanwhile.
				botonApretado = true;
				GameManager.monedas += 100;
				if (Advertisement.isReady ("rewardedVideoZone") && GameManager.videoHabilitado) {
						Advertisement.Show ("rewardedVideoZone", null);
				}
				// Clearing videoHabilitado keeps mostrarBannerVideo from showing the button again.
				GameManager.videoHabilitado = false;
				Invoke ("habilitarBoton", 0);
		}
		
		private void habilitarBoton ()
		{
				botonMostrarVideo.SetActive (false);
				botonApretado = false;
		}
		
		private IEnumerator canjear ()
		{
				// Example: if the price were 50 and monedas 120, ayudas rises by one and monedas
				// falls to 70; with 40 coins only the error sound and message play.
				if (GameManager.monedas >= GameManager.PRECIO_AYUDAS) {
						GameManager.ayudas++;
						ReproducirSonido.sonido (sonidoMonedas, transform.position);
						StartCoroutine (mostrarMensaje ("Canje realizado!"));
						GameManager.monedas -= GameManager.PRECIO_AYUDAS;
						setearSaldo ();	
				} else {
						ReproducirSonido.sonido (sonidoError, transform.position);
						StartCoroutine (mostrarMensaje ("No tienes suficientes monedas"));
				}
				// Cleared in both branches so the store accepts the next tap.
				botonApretado = false;
				yield return null;
		}
		
		private IEnumerator cerrarStore ()
		{
				if (activo) {
						botonApretado = true;
						Util.instancia.animacion (gameObject, "abrirStore", -1);
						// Waits out the reversed animation before restoring input, so the game
						// does not take taps while the store is still closing.
						yield return new WaitForSeconds (animation ["abrirStore"].length);
						// In module "jugar1", the game's action sign, store banner and settings
						// button are restored as the store closes.
						if (GameManager.modulo == "jugar1") {
								ControladorJuego.instancia.switchCartelAccion ();
								Util.instancia.animacion (ControladorJuego.instancia.BannerStore, "moverBannerStore", -1);
								ControladorJuego.instancia.botonSettings.SetActive (true);
						}
						GameManager.popup = false;
						GameManager.clickHabilitado = true;
						ControladorBloqueAyuda.instancia.determinarEstado ();
						fondoNegro.GetComponent<FondoNegro> ().cerrar ();
						activo = false;
						GameManager.popup = false;
				}
		}
		
		private void setearSaldo ()
		{
				saldoDisponible.GetComponent<TextMesh> ().text = "Disponible : " + GameManager.monedas;
		}
		
		private IEnumerator mostrarMensaje (string texto)
		{
				TextMesh tm = mensaje.GetComponent<TextMesh> ();
				mensaje.SetActive (true);
				tm.text = texto;
				// Example: two messages in quick succession get numbers 1 and 2. After two
				// seconds, the first sees the counter at 2 and leaves the text alone.
				int numero = ++mensajesMostrados;
				yield return new WaitForSeconds (2);
				// Only the latest message hides it.
				if (numero != mensajesMostrados) {
						yield break;
				}
				tm.text = string.Empty;
				mensaje.SetActive (false);
		}
		
		/// <summary>
		/// Persists GameManager.ayudas under the "ayudas" key; canjear changes the count without
		/// calling it.
		/// </summary>
		public static void guardarAyudas ()
		{
				PlayerPrefs.SetInt ("ayudas", GameManager.ayudas);
		}
}
