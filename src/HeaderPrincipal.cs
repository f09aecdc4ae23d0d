/*
 * Top bar of the main screens. Awake fits the background to the camera's visible width and stores
 * that width, which Start uses to size and place the navigation, login and share buttons as fixed
 * fractions of it. Static members let other code set the status text or show and hide the
 * container. Update handles single-touch presses on Navigation and Share colliders, and swaps this
 * header with the game's own header depending on the camera position.
 */
using UnityEngine;
using System.Collections;

public class HeaderPrincipal : MonoBehaviour {

	public GameObject fondo,
					botonNavegacion, botonLogin, botonShare;

	public Sprite[] imgNavegacion = new Sprite[2];

	/// <summary>
	/// Set by the first Awake only, but every instance's Awake still reassigns the two static
	/// objects below.
	/// </summary>
	public static HeaderPrincipal instancia = null;

	public static GameObject textoEstado,
							contenedorHeader;

	private float anchoHeader;
	private bool botonApretado;

	void Awake () {

		if(instancia == null)
			instancia = this;

		contenedorHeader = transform.FindChild("ContenedorHeaderPrincipal").gameObject;
		textoEstado = contenedorHeader.transform.FindChild("textoEstado").gameObject;

		botonApretado = false;

		// X scale is reset to 1 so the bounds give the sprite's natural width, then it is scaled
		// to the camera's visible world width; e.g. orthographicSize 5 on a 1280x720 screen gives
		// 10/720*1280 ≈ 17.78 units, so a 4-unit sprite gets scale ≈ 4.44.
		fondo.transform.localScale = new Vector3(1, fondo.transform.localScale.y, 1);
		float width = fondo.renderer.bounds.size.x;
		float worldHeight = Camera.main.orthographicSize * 2;
		float worldWidth = worldHeight / Screen.height * Screen.width;
		fondo.transform.localScale = new Vector3(worldWidth / width, fondo.transform.localScale.y, 1);
		// This must be set here, before Start, because every button's size and position is a
		// fraction of it.
		anchoHeader = fondo.renderer.bounds.size.x;
	}

	void Start () {

		crearBotonNavegacion();

		crearBotonLogin();

	}

	public static void setTexto(string texto){

		textoEstado.guiText.text = texto;

	}

	public static void deshabilitar(){

		contenedorHeader.SetActive(false);

	}

	public static void habilitar(){

		contenedorHeader.SetActive(true);

	}

	/// <summary>
	/// Scales the frame to 15% of the header width and puts its right edge medida units left of the
	/// header's right edge, with x = 0 as the header centre; with anchoHeader 17.78 and a 4.44-wide
	/// login frame, the centre lands at 8.89 - 1.33 - 4.44 ≈ 3.11.
	/// </summary>
	private void crearBotonShare(float medida){

		GameObject marco = botonShare.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = botonShare.transform.FindChild("boton").gameObject;

		float width = marco.renderer.bounds.size.x;
		float escala = anchoHeader/width * 0.15f;
		marco.transform.localScale = new Vector3(escala, marco.transform.localScale.y, 1);

		width = marco.renderer.bounds.size.x;
		marco.transform.position = new Vector3(anchoHeader/2 - width/2 - medida, marco.transform.position.y , 1);
		boton.transform.position = marco.transform.position;

	}

	/// <summary>
	/// The login frame takes 25% of the header width and sits flush with the right edge. Its scaled
	/// width is then passed to crearBotonShare, so the share button sits just left of it.
	/// </summary>
	private void crearBotonLogin(){

		GameObject marco = botonLogin.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = botonLogin.transform.FindChild("boton").gameObject;

		float width = marco.renderer.bounds.size.x;
		float escala = anchoHeader/width * 0.25f;
		marco.transform.localScale = new Vector3(escala, marco.transform.localScale.y, 1);

		width = marco.renderer.bounds.size.x;
		marco.transform.position = new Vector3( anchoHeader/2 - width/2, marco.transform.position.y, 1);
		boton.transform.position = marco.transform.position;
		crearBotonShare(width);

	}

	public void crearBotonNavegacion(){
		
		GameObject marco = botonNavegacion.transform.FindChild("fondoNegro").gameObject;
		GameObject boton = botonNavegacion.transform.FindChild("boton").gameObject;
		
		float width = marco.renderer.bounds.size.x;
		float escala = anchoHeader/width * 0.15f;
		marco.transform.localScale = new Vector3(escala, marco.transform.localScale.y, 1);
		
		width = marco.renderer.bounds.size.x;
		marco.transform.position = new Vector3(-anchoHeader/2 + width/2, marco.transform.position.y, 1);
		boton.transform.position = marco.transform.position;

		determinarNavegacion();

	}

	public void determinarNavegacion(){

		GameObject boton = botonNavegacion.transform.FindChild("boton").gameObject;

		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION){

			boton.GetComponent<SpriteRenderer>().sprite = imgNavegacion[0];

		}else{

			boton.GetComponent<SpriteRenderer>().sprite = imgNavegacion[1];

		}


	}
	
	void Update () {


		if(Input.touchCount == 1){

			Touch touch = Input.GetTouch(0);
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
			RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
			
			if(rayHit.collider){
					
				GameObject o = rayHit.collider.gameObject;
				
				// Acts only on the first frame of a touch, and not while the navigation coroutine
				// holds botonApretado; the share button is not gated by GameManager.popup.
				if(touch.phase == TouchPhase.Began && !botonApretado){
					
					switch(o.tag){
						
					case "Navegacion":
						
						if(!GameManager.popup){
							StartCoroutine(boton(o));
						}
						
						break;
						
					case "Share":
						
						StartCoroutine(GameManager.share(o));
						
						break;

					}	
						
				}
			}
		}


		// Keeps one header visible: at the game position this one hides and the game controller's
		// header shows, elsewhere the reverse. The activeInHierarchy checks avoid calling
		// SetActive every frame.
		if( ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO){

			if(HeaderPrincipal.contenedorHeader.activeInHierarchy){
				HeaderPrincipal.deshabilitar();
				ControladorJuego.instancia.header.SetActive(true);
			}

		}else{
			
			if(ControladorJuego.instancia.header.activeInHierarchy)
				ControladorJuego.instancia.header.SetActive(false);
			
			if(!HeaderPrincipal.contenedorHeader.activeInHierarchy)
				HeaderPrincipal.habilitar();

		}

	}

	/// <summary>
	/// Blocks further presses and waits twice the button animation length when there is one, then
	/// runs the back action for the current camera position. The categories coroutine is started
	/// separately, so the flag clears before it ends.
	/// </summary>
	private IEnumerator boton(GameObject o){

		botonApretado = true;
		
		if(o.GetComponent<Animation>()){

			o.animation.Play("boton");
			yield return new WaitForSeconds(o.animation["boton"].length * 2);

		}

		if( ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_NIVELES){

			if(!GameManager.cargando){

				ControladorPresentacion.instancia.inicializar();
				Util.instancia.animacion(Camera.main.gameObject, "colorCamara", -1);

			}


		}else if( ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION){

			ControladorPresentacion.instancia.cerrarApp();
			
		}else if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_APPS){

			ControladorApps.instancia.salir();

		}else if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO){

			ControladorPantallas.instancia.inicializar();

		}else if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PANTALLAS){

			StartCoroutine(ControladorCategorias.instancia.inicializar());

		}
		
		botonApretado = false;

		yield return null;
	}
}
