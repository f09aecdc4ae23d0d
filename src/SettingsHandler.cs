using UnityEngine;
using System.Collections;

public class SettingsHandler : MonoBehaviour {

	public AudioClip sonido;

	public static SettingsHandler instancia = null;

	private bool botonApretado;
	private GameObject bloqueSonidos,
						bloqueMusica,
						bloqueVibracion,
						textoAviso,
						moduloJuego;


	void Awake () {
		
		if(instancia == null)
			instancia = this;

		bloqueSonidos = transform.FindChild("bloqueSonidos").gameObject;
		bloqueMusica = transform.FindChild("bloqueMusica").gameObject;
		bloqueVibracion = transform.FindChild("bloqueVibracion").gameObject;
		textoAviso = transform.FindChild("Aviso").gameObject;
		
	}
	
	void Start () {

		textoAviso.renderer.sortingLayerName = "SuperGUI";

		cambiarSortingLayer();
		determinarHabilitados();
		
	}

	void Update () {

		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO){
			if(Input.touchCount == 1 && !GameManager.popup2){
				
				Touch touch = Input.GetTouch(0);
				Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
				RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
				
				if(rayHit.collider){
					
					GameObject o = rayHit.collider.gameObject;
					
					if(touch.phase == TouchPhase.Began && !botonApretado){
						
						switch(o.name){
							
						case "bloqueMenu":
							StartCoroutine(boton(o, "menuPrincipal"));
							break;
								
						case "bloqueRate":
							StartCoroutine(boton(o, "rate"));
							break;
								
						case "bloqueSonidos":
							StartCoroutine(boton(o, "setearSonido"));
							
							break;
								
						case "bloqueMusica":
							StartCoroutine(boton(o, "setearMusica"));
							break;
								
						case "bloqueVibracion":
							StartCoroutine(boton(o, "setearVibracion"));
							break;
								
						case "botonCerrarPausa":
							StartCoroutine(cerrarSettings(o));
							break;
							
						case "bloqueLogros":
							StartCoroutine(boton(o, "mostrarLogros"));
							break;
							
						case "bloqueClasificacion":
							StartCoroutine(boton(o, "mostrarTabla"));
							break;

						case "bloqueReiniciar":

							StartCoroutine(boton(o, "popupReiniciar"));
							break;

						}	
					}
				}
			}
		}
	}

	IEnumerator cerrarSettings(GameObject o){
		if(Time.timeScale > 0) o.animation["boton"].speed = 1 / Time.timeScale;
		o.animation.Play("boton");
		yield return new WaitForSeconds(o.animation["boton"].length * Time.timeScale);
		animation["pantallaPausa"].speed = -1;
		animation["pantallaPausa"].normalizedTime = 1f;
		animation.Play("pantallaPausa");
		yield return new WaitForSeconds(animation["pantallaPausa"].length * Time.timeScale);
		GameManager.clickHabilitado = true;
		GameManager.popup = false;
	}

	private IEnumerator boton(GameObject o, string metodo){

		if(!botonApretado){

			botonApretado = true;

			o.animation.Play();
			ReproducirSonido.sonido(sonido, transform.position);
			yield return new WaitForSeconds(o.animation["boton"].length);
			StartCoroutine(metodo);
			botonApretado = false;

		}

	}

	private IEnumerator popupReiniciar(){

		GameObject m = GameObject.FindGameObjectWithTag("Reiniciar");

		if(m == null){

			Instantiate(Resources.Load("popupReiniciar"));

		}

		yield return null;
	}

	private IEnumerator menuPrincipal(){
		
		animation["pantallaPausa"].speed = -1;
		animation["pantallaPausa"].normalizedTime = 1f;
		animation.Play("pantallaPausa");
		yield return new WaitForSeconds(animation["pantallaPausa"].length);
		GameManager.clickHabilitado = true;
		GameManager.popup = false;

		GameObject fondoNegro = GameObject.FindGameObjectWithTag("FondoNegro");
		if(fondoNegro != null) Destroy(fondoNegro);
		
		ControladorPresentacion.instancia.inicializar();
		
	}

	private IEnumerator rate(){

		try{
			
			Application.OpenURL(GameManager.urlAndroidStore);
			
		}catch (UnityException) {
			

			
		}
		yield return null;

	}

	private void cambiarSortingLayer(){

		GameObject[] bloquesSettings = GameObject.FindGameObjectsWithTag("BloqueSettings");

		if(bloquesSettings.Length > 0){

			foreach( GameObject bloque in bloquesSettings){

				GameObject texto = bloque.transform.FindChild("Texto").gameObject;
				texto.renderer.sortingLayerName = "SuperGUI";
				texto.renderer.sortingOrder = 2;

			}

		}
	}

	private void determinarHabilitados(){

		if(GameManager.sonidos == 0){
			
			switchHabilitacion(false, bloqueSonidos);
			
		}else{
			
			switchHabilitacion(true, bloqueSonidos);
			
		}
		
		if(GameManager.musica == 0){
			
			switchHabilitacion(false, bloqueMusica);
			
		}else{
			
			switchHabilitacion(true, bloqueMusica);
			
		}
		
		if(GameManager.vibracion == 0){
			
			switchHabilitacion(false, bloqueVibracion);
			
		}else{
			
			switchHabilitacion(true, bloqueVibracion);
			
		}

	}

	private void switchHabilitacion(bool habilitar, GameObject o){

		if(!habilitar){

			o.renderer.material.color = new Color(1, 1, 1, 0.5f);

		}else{

			o.renderer.material.color = new Color(1, 1, 1, 1);

		}

	}

	private IEnumerator setearSonido(){

		if(GameManager.sonidos == 1){

			PlayerPrefs.SetInt("sonidos", 0);
			GameManager.sonidos = 0;

		}else{

			PlayerPrefs.SetInt("sonidos", 1);
			GameManager.sonidos = 1;

		}

		determinarHabilitados();
		yield return null;
	}

	private IEnumerator setearMusica(){

		if(GameManager.musica == 1){

			ReproducirMusica.reproducirMusica = false;
			PlayerPrefs.SetInt("musica", 0);
			GameManager.musica = 0;
			
		}else{

			ReproducirMusica.reproducirMusica = true;
			PlayerPrefs.SetInt("musica", 1);
			GameManager.musica = 1;
			
		}

		determinarHabilitados();
		yield return null;
	}

	private IEnumerator setearVibracion(){

		if(GameManager.vibracion == 1){
			
			PlayerPrefs.SetInt("vibracion", 0);
			GameManager.vibracion = 0;
			
		}else{
			
			PlayerPrefs.SetInt("vibracion", 1);
			GameManager.vibracion = 1;
			
		}
		
		determinarHabilitados();
		yield return null;
	}

	IEnumerator mostrarLogros(){

		if(GameManager.logueado){

			Social.ShowAchievementsUI();
			yield return null;

		}else{

			ControladorPresentacion.instancia.mostrarPopupLogin();

		}
	}
	
	IEnumerator mostrarTabla(){
		if(GameManager.logueado){

#if UNITY_ANDROID
			((GooglePlayGames.PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.tablaClasificacion);
#else
		print("Android inactivo");
#endif

			yield return null;

		}else{
			
			ControladorPresentacion.instancia.mostrarPopupLogin();
			
		}
	}

}
