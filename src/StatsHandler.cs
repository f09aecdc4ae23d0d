/*
 * Runs the end-of-category stats popup. inicializar slides the panel in, fills in the category
 * name, a progress bar and the score, and reports the score when signed in. Update turns one touch
 * on a named button into a coroutine, which Util.button starts after playing the press feedback.
 * Closing enables the next category, plays the panel animation backwards and then hands control to
 * ControladorCategorias. GameManager statics and PlayerPrefs keys carry the state between screens.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using StartApp;
 
public class StatsHandler : MonoBehaviour {
	
	public AudioClip sonidoBoton;
	private bool botonApretado;
	public Color[] coloresPorcentaje = new Color[2];
	
	private bool intersticialMostrado;
	
	/// <summary>
	/// The first instance to wake sets this, and later instances never replace it.
	/// </summary>
	public static StatsHandler instancia = null;
	private GameObject incentivoRate;
	private bool pantallaSuperada;
	
	void Awake(){
		if(instancia == null){
			instancia = this;
		}
		incentivoRate = transform.FindChild("incentivoRate").gameObject;
		incentivoRate.SetActive(false);
	}
	
	public void inicializar(){
		
		GameManager.popup = true;
		Util.instancia.animacion(gameObject, "pantallaStats", 1);
		botonApretado = false;
		cambiarSortingLayer();
		dibujarPorcentaje();
		
		// The score is sent only when signed in, and the callback ignores whether it succeeded.
		if(GameManager.logueado)
			Social.ReportScore(GameManager.puntaje, GameManager.tablaClasificacion, (bool success)=>{});
	}
	
	void Update () 
	{		
		// Input counts only while the camera is at the game position, for exactly one finger, and
		// only on that touch's first frame.
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO)
		{
			if(Input.touchCount == 1){
				Touch t = Input.GetTouch(0);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position), Vector2.zero);
				
				if(hit.collider){
					GameObject o = hit.collider.gameObject;
					
					if(t.phase == TouchPhase.Began && !botonApretado){
						switch(o.name){
							case "botonCerrarStats":
								StartCoroutine(Util.instancia.button(o,this.cerrarStats()));
								break;
							case "siguienteStats":
								StartCoroutine(Util.instancia.button(o,this.cerrarStats()));
								break;
							case "rateStats":
								StartCoroutine(Util.instancia.button(o,this.rateStats()));
								break;
							case "logrosStats":
								StartCoroutine(Util.instancia.button(o,this.logrosStats()));
								break;
							case "leaderboardStats":
								StartCoroutine(Util.instancia.button(o,this.leaderboardStats()));
								break;
							case "Share":
								StartCoroutine(GameManager.share(o));
								break;
						}
					}
				}
			}
		}
	}
	
	IEnumerator cerrarStats(){
		// Progress resets to the first screen only when the closed category is the one saved as
		// current.
		if(GameManager.categoriaActual == PlayerPrefs.GetInt("categoriaActual")){
			GameManager.pantallaActual = 0;
			PlayerPrefs.SetInt("pantallaActual", 0);
		}
		GameManager.pantallaSeleccionada = 0;
		// A category block must exist after the current index, because the next one is enabled
		// here and its id builds the unlock key.
		ControladorCategorias.instancia.bloquesCategoria[GameManager.indiceCategoria+1].GetComponent<BloqueCategoria>().habilitada = 1;
		string siguienteCategoria = ControladorCategorias.instancia.bloquesCategoria[GameManager.indiceCategoria+1].GetComponent<BloqueCategoria>().id;
		PlayerPrefs.SetInt("categoria_habilitada_"+siguienteCategoria,1);
		Util.instancia.animacion(gameObject, "pantallaStats", -1);
		// Waiting for the clip's length lets the backward animation finish before the category
		// screen is rebuilt.
		yield return new WaitForSeconds(animation["pantallaStats"].length);
		StartCoroutine(ControladorCategorias.instancia.inicializar());
		GameManager.popup = false;
		// The next category's id must parse as an integer, because it becomes the saved current
		// category.
		PlayerPrefs.SetInt("categoriaActual", int.Parse(ControladorCategorias.instancia.bloquesCategoria[GameManager.indiceCategoria+1].GetComponent<BloqueCategoria>().id));
		GameObject ads = (GameObject) Instantiate(Resources.Load("ads"));
		ads.GetComponent<ControladorAds>().Sponsor = "admob";
	}
	
	IEnumerator rateStats(){
		try{
			// The rate flag is written before the store opens, so determinarIncentivo stops
			// showing the incentive.
			PlayerPrefs.SetInt("rate",1);
			Application.OpenURL(GameManager.urlAndroidStore);
		}catch(UnityException e){}
		yield return null;
	}
	
	IEnumerator logrosStats(){
		if(GameManager.logueado){
	        Social.ShowAchievementsUI();
		}else{
			ControladorPresentacion.instancia.mostrarPopupLogin();
		}
		yield return null;
	}
	
	IEnumerator leaderboardStats(){
		// The cast works only when Play Games is the active social platform.
		if(GameManager.logueado){
	        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(GameManager.tablaClasificacion);
		}else{
			ControladorPresentacion.instancia.mostrarPopupLogin();
		}
		yield return null;
	}
	
	//No dejaba renderizar los componentes si el canvas está como overlay
	void cambiarSortingLayer(){
		// The array includes this object's own transform, and every TextMesh found goes to
		// SuperGUI at order 3.
		Transform [] trans = GetComponentsInChildren<Transform>();
		if(trans.Length > 0){
			foreach(Transform t in trans){
				GameObject go = t.gameObject;
				if(go.GetComponent<TextMesh>() != null){
					go.renderer.sortingLayerName = "SuperGUI";
					go.renderer.sortingOrder = 3;
				}
			}
			
		}
	}
	
	void dibujarPorcentaje(){
		GameObject nombreCategoria = transform.FindChild("categoriaStats").gameObject;
		nombreCategoria.GetComponent<TextMesh>().text= GameManager.nombreCategoriaActual;
		
		// The percentage is fixed at 100, so the bar scale is 100 × 0.98 / 100 = 0.98, and the
		// completion key is saved.
		int porcentaje = 100;
		GameObject txtPorcentaje = transform.FindChild("porcentajeCategoria").gameObject;
		txtPorcentaje.GetComponent<TextMesh>().text= ""+porcentaje+"%";
		
		GameObject fondoVariable = transform.FindChild("fondoBlancoStats").FindChild("fondoVariableStats").gameObject;
		float multiplicador = 0.98f;
		float tamanio = (porcentaje*multiplicador)/100;		
		fondoVariable.transform.localScale = new Vector3(tamanio, fondoVariable.transform.localScale.y, 0);
		
		if(porcentaje == 100){
			PlayerPrefs.SetInt("porcentaje_categoria_"+GameManager.categoriaActual, porcentaje);
		}
		
		GameObject txtPuntaje = transform.FindChild("puntajeStats").FindChild("ps").gameObject;
		txtPuntaje.GetComponent<TextMesh>().text = GameManager.puntaje.ToString();	
		GameManager.guardarPuntaje();
	}
	
	void desbloquearLogro(){
		if(GameManager.logueado){
			string [] logros = new string [9];
			logros[0] = "ACHIEVEMENT_ID_1";
			logros[1] = "ACHIEVEMENT_ID_2";
			logros[2] = "ACHIEVEMENT_ID_3";
			logros[3] = "ACHIEVEMENT_ID_4";
			logros[4] = "ACHIEVEMENT_ID_5";
			logros[5] = "ACHIEVEMENT_ID_6";
			logros[6] = "ACHIEVEMENT_ID_7";
			logros[7] = "ACHIEVEMENT_ID_8";
			logros[8] = "ACHIEVEMENT_ID_9";
			
			if(GameManager.logueado)
				Social.ReportProgress(logros[GameManager.indiceCategoria], 100.0f, (bool success)=>{});
		}
	}
	
	private void determinarIncentivo(){
		if(PlayerPrefs.GetInt("rate") == 0 && pantallaSuperada){
			incentivoRate.SetActive(true);
		}
	}
}
