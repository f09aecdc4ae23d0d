/*
 * Shows an exit confirmation popup. Awake raises GameManager.popup and hides the popup at zero
 * scale at the current camera X. Start then plays "popupSalir" and spawns a dark backdrop. A touch
 * on "botonContinuar" or "botonSalir" runs boton. It plays the button animation, reverses the
 * popup animation, closes the backdrop and clears GameManager.popup. It then either quits the app
 * after one second or destroys the popup.
 */
using System.Collections;
using UnityEngine;

public class ControladorPopupSalir : MonoBehaviour {
		
		private GameObject _fondoNegro;
		/// <summary>
		/// Set by the first accepted tap and never cleared, so the popup answers a single button
		/// press in its lifetime.
		/// </summary>
		private bool _botonApretado;
		
		void Awake () {
				GameManager.popup = true;
				_botonApretado = false;
				// La escala se esconde, y mucho antes que el obj termine de instanciarse, 
				// por eso no se ve ninguna animacion
				transform.localScale = Vector3.zero;
				// por eso tambien ubicamos en el mismo lugar donde estamos parados
				transform.position = new Vector3 (ControladorCamara.POSICION_ACTUAL, transform.position.y, -2);
				
		}
		
		void Start () {
				Util.instancia.animacion (gameObject, "popupSalir", 2);

				_fondoNegro = (GameObject)Instantiate (Resources.Load ("fondoNegro"));
				_fondoNegro.GetComponent<FondoNegro> ().PosX = ControladorCamara.POSICION_ACTUAL;
				// The backdrop goes on the SuperGUI layer at order 10 so it is drawn over the
				// scene behind the popup.
				_fondoNegro.renderer.sortingLayerName = "SuperGUI";
				_fondoNegro.renderer.sortingOrder = 10;

		}
		
		void Update () {
				
				if (Input.touchCount == 1) {
						Touch touch = Input.GetTouch (0);
						RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);
						if (hit.collider) {
								GameObject o = hit.collider.gameObject;
								if (touch.phase == TouchPhase.Began) {
										if (!_botonApretado) {
												switch (o.name) {
												case "botonContinuar":
														StartCoroutine (boton (o, "continuar"));
														break;
												case "botonSalir":
														StartCoroutine (boton (o, "salir"));
														break;
												}
										}
								}
						}
				}
				
		}
		
		private IEnumerator boton (GameObject o, string accion)
		{
				if (!_botonApretado) {
						_botonApretado = true;
						o.animation.Play ();
						yield return new WaitForSeconds (o.animation ["boton"].length);
						// Speed -1 with normalizedTime 1 plays the opening animation backward from
						// its end, shrinking the popup away.
						animation ["popupSalir"].speed = -1;
						animation ["popupSalir"].normalizedTime = 1;
						animation.Play ("popupSalir");
						if (_fondoNegro != null) {
								_fondoNegro.GetComponent<FondoNegro> ().cerrar ();
						}
						yield return new WaitForSeconds (animation ["popupSalir"].length);
						GameManager.popup = false;
						if (accion == "salir") {
								Invoke ("salir", 1);
						} else {
								Destroy (gameObject);
						}
				}
		}
		
		private void salir ()
		{
				Application.Quit ();
		}
}
