/*
 * Login prompt popup. While it exists GameManager.popup2 stays set, and other touch handlers check
 * that flag. It starts at zero scale at the camera's X, grows through the popupLogin animation and
 * puts a dimming fondoNegro behind it on SuperGUI. Escape or a tap on a PopupLogin-tagged collider
 * closes it through cerrar, which then starts the play button's animation.
 */
using UnityEngine;
using System.Collections;

public class PopupLogin : MonoBehaviour {

	private GameObject _fondoNegro;

	private bool _botonApretado;

	void Awake () {

		GameManager.popup2 = true;
		_botonApretado = false;
		
		transform.localScale = Vector3.zero;
		transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL, transform.position.y, -2);

	}

	void Start () {

		Util.instancia.animacion(gameObject, "popupLogin", 2);

		_fondoNegro = (GameObject)Instantiate(Resources.Load("fondoNegro"));
		_fondoNegro.GetComponent<FondoNegro>().PosX = ControladorCamara.POSICION_ACTUAL;
		_fondoNegro.renderer.sortingLayerName = "SuperGUI";
		_fondoNegro.renderer.sortingOrder = 10;
	
	}
	
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape) && !_botonApretado){ 

			StartCoroutine(cerrar(false, null));

		}

		if(Input.touchCount == 1 && GameManager.popup2){
			
			Touch touch = Input.GetTouch(0);
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
			RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
			
			if(rayHit.collider){
				
				GameObject o = rayHit.collider.gameObject;
				
				if(touch.phase == TouchPhase.Began && !_botonApretado && o.tag == "PopupLogin"){
					
					bool login = false;

					// Only the collider named Fondo counts as accepting login; any other
					// PopupLogin-tagged object skips it.
					if(o.name == "Fondo")
						login = true;
					
					StartCoroutine(cerrar(login, o)); // Log in || Saltear									
					
				}
			}
		}
	}
	
	private IEnumerator cerrar(bool login, GameObject o){
		
		_botonApretado = true;
		
		// Escape passes no object, so the button animation wait is skipped.
		if(o != null){

			Util.instancia.animacion(o, "boton", 1);
			yield return new WaitForSeconds(o.animation["boton"].length);

		}
		
		Util.instancia.animacion(gameObject, "popupLogin", -2);
			
		_fondoNegro.GetComponent<FondoNegro>().cerrar();

		yield return new WaitForSeconds(animation["popupLogin"].length);
		
		if(login){

			ControladorLogin.instancia.mostrarLogueo();

		}else{

			// Declining stores aceptaLogueo as 0 in PlayerPrefs.
			PlayerPrefs.SetInt("aceptaLogueo", 0);

		}
		GameManager.popup2 = false;
		ControladorPresentacion.instancia.botonJugar.animation.Play("botonJugar");
		Destroy(gameObject);
		
	}
}
