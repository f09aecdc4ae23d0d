/*
 * Runs one question round. inicializar switches the camera to this screen, resets the counters and
 * shows an action sign. Touching the sign runs nuevaPregunta, which hides the store banner and
 * settings button, opens the game GUI and calls cargarPregunta. cargarPregunta copies the selected
 * question from Datos into GameManager and starts the keyboard and board. resultado handles a
 * decided answer: it scores, saves progress and advances pantallaSeleccionada, then mostrarCartel
 * shows the result sign and cerrarPregunta moves on to the next sign, the final panel or the
 * stats. The shared botonApretado flag stops a touch from starting another step while animations
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControladorJuego : MonoBehaviour {
	public static ControladorJuego instancia;

	public AudioClip sonidoError, sonidoCorrecto, sonidoBoton;
	/// <summary>
	/// mostrarCartel tints with indices 0, 4 and 2 (sign, score text, background) on a right answer
	/// and 1, 5 and 3 on a wrong one.
	/// </summary>
	public Color[] colores = new Color[6];
	public Sprite cartelTiempo;
	/// <summary>
	/// Element 0 is shown before the first screen and element 1 before later ones.
	/// </summary>
	public Sprite[] spriteCartelAccion = new Sprite[2];
	public GameObject cartelAccion;
	public GameObject img;
	public GameObject botonSettings;
	public GameObject puntajeGanadoCartel;
	public GameObject musica;
	public GameObject header;
	public GameObject tipo;
	public bool adicionaPuntaje = true;
	private bool botonApretado;
	private bool rc;
	/// <summary>
	/// Set through tiempoCompleto when the header countdown hits zero. It selects the time-up score
	/// and is cleared in cerrarPregunta.
	/// </summary>
	private bool tiempo;
	private GameObject cartel;
	private Sprite spriteMensaje;
	private GameObject bannerStore;
	private GUIText textoPregunta;
	private string[] ides;
	/// <summary>
	/// Counts closed questions. When it equals GameManager.INTERVALO_INTERSTICIAL, the next action
	/// sign resets it to 0 and calls GameManager.determinarIntersticial.
	/// </summary>
	private int contadorIntersticial = 0;

	public static string lastResponse = string.Empty;

	void Awake () {
		if(instancia == null)
		{
			instancia = this;
		}
		cartel = GameObject.Find ("Cartel");
		// Keeps the startup Mensaje sprite so mostrarCartel can restore it after the time-up
		// sprite has been shown.
		spriteMensaje = cartel.transform.FindChild("Mensaje").GetComponent<SpriteRenderer>().sprite;
		bannerStore = GameObject.Find ("BannerStore");
		img.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
	}

	public GameObject BannerStore
	{
		get
		{
			return bannerStore;
		}
		set
		{
		}
	}

	public IEnumerator inicializar()
	{
		// Everything below runs only when cambiarCamara returns true; either way the coroutine
		// yields once and ends.
		if(ControladorCamara.instancia.cambiarCamara(gameObject))
		{
			GameManager.info = string.Empty;
			GameManager.link = string.Empty;
			ControladorTeclado.instancia.destruir();
			GameManager.clickHabilitado = true;
			botonApretado = false;
			GameManager.jugando = false;
			GameManager.modulo = "jugar1";
			reiniciarJuego();
			StartCoroutine(mostrarCartelAccion());
			musica.GetComponent<ReproducirMusica>().reproducirMusicaJugar();
			HeaderPrincipal.setTexto(string.Empty);
			puntajeGanadoCartel.renderer.sortingLayerName = "SuperGUI";
			puntajeGanadoCartel.renderer.sortingOrder = 10;
		}
		yield return null;
	}
	
	private void reiniciarJuego()
	{
		contadorIntersticial = 0;
		ControladorBonus.contador = 0;
		GameManager.respuestasCorrectas = 0;
		img.SetActive(false);
	}

	private void salir()
	{
		ControladorPantallas.instancia.inicializar();
	}
	
	// Update is called once per frame
	void Update () {
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO)
		{
			// Escape returns to the screen grid only when the camera allows a change and no popup
			// is open.
			if((Input.GetKeyDown(KeyCode.Escape)) && ControladorCamara.cambiar && !GameManager.popup)
			{
				salir();
			}
			if(Input.touchCount == 1 )
			{
				Touch touch = Input.GetTouch(0);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
				// mostrarStore clears clickHabilitado, so touches here are ignored until
				// inicializar sets it again.
				if (hit.collider && GameManager.clickHabilitado)
				{
					GameObject o = hit.collider.gameObject;
					if(touch.phase == TouchPhase.Began)
					{
						if(!botonApretado)
						{
							switch(o.tag)
							{
							case "CartelAccion":
								StartCoroutine(nuevaPregunta());
								break;
							case "BannerStore":
								StartCoroutine(mostrarStore());
								break;
							}
						}
					}
				}
			}
		}
	}

	public void switchCartelAccion()
	{
		if(cartelAccion.activeInHierarchy)
		{
			cartelAccion.SetActive(false);
		}
		else
		{
			cartelAccion.SetActive(true);
		}
	}

	IEnumerator mostrarStore()
	{
		if(!botonApretado && !GameManager.popup)
		{
			GameManager.popup = true;
			botonApretado = true;
			switchCartelAccion();
			ReproducirSonido.sonido(sonidoBoton, transform.position);
			bannerStore.animation.Play("boton");
			yield return new WaitForSeconds(bannerStore.animation["boton"].length);
			bannerStore.animation["moverBannerStore"].speed = 1f;
			bannerStore.animation["moverBannerStore"].normalizedTime = 0f;
			bannerStore.animation.Play("moverBannerStore");
			ControladorStore.instancia.inicializar();
			botonApretado = false;
			GameManager.clickHabilitado = false;
		}
	}

	IEnumerator mostrarCartelAccion()
	{
		// The test is equality rather than "at least", so the counter has to be reset here each
		// time it reaches the interval.
		if(contadorIntersticial == GameManager.INTERVALO_INTERSTICIAL)
		{
			contadorIntersticial = 0;
			GameManager.determinarIntersticial();
		}

		// Plays the banner move backwards from its end, undoing the forward move that mostrarStore
		// and nuevaPregunta play.
		bannerStore.animation["moverBannerStore"].speed = -1f;
		bannerStore.animation["moverBannerStore"].normalizedTime = 1f;
		bannerStore.animation.Play("moverBannerStore");
		if(GameManager.pantallaSeleccionada == 0)
		{
			cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[0];
		}
		else
		{
			cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[1];
			// Screens after the first also load an Informacion prefab, which nuevaPregunta later
			// finds by tag and closes.
			Object.Instantiate(Resources.Load("Informacion"));
		}
		yield return new WaitForSeconds(0.2f);
		cartelAccion.animation["cartelAccionAparecer"].normalizedTime = 0f;
		cartelAccion.animation["cartelAccionAparecer"].speed = 1f;
		cartelAccion.animation.Play("cartelAccionAparecer");
		botonSettings.animation["botonSettings"].normalizedTime = 1f;
		botonSettings.animation["botonSettings"].speed = -1f;
		botonSettings.animation.Play("botonSettings");
		GameManager.modulo = "jugar1";
		adicionaPuntaje = true;
	}
	
	IEnumerator nuevaPregunta()
	{
		if(!botonApretado && !GameManager.popup)
		{
			ControladorHeader.instancia.setPreguntaActual();
			GameManager.modulo = "jugar2";
			botonApretado = true;
			ReproducirSonido.sonido(sonidoBoton, transform.position);
			ControladorHeader.instancia.resetearContador();
			Util.instancia.animacion(bannerStore, "moverBannerStore", 1);
			Util.instancia.animacion(botonSettings, "botonSettings", 1);
			Util.instancia.animacion(cartelAccion, "cartelAccionAparecer", -1);
			GameObject info = GameObject.FindGameObjectWithTag("Informacion");
			if(info != null)
			{
				StartCoroutine(info.GetComponent<Informacion>().cerrar());
			}
			yield return new WaitForSeconds(cartelAccion.animation["cartelAccionAparecer"].length);
			Util.instancia.animacion(gameObject, "mostrarGUIJuego", 1);
			// The question loads halfway through the GUI animation, and botonApretado is released
			// right after that while the animation keeps playing.
			yield return new WaitForSeconds(animation["mostrarGUIJuego"].length/2);
			cargarPregunta();
			botonApretado = false;
			yield return new WaitForSeconds(animation["mostrarGUIJuego"].length);
		}
	}
	
	private void cargarPregunta()
	{
		// Entries are indexed by pantallaSeleccionada and read as dictionaries. Each of the keys
		// used below is converted with ToString, so an entry without one of them throws.
		IList preguntas = Camera.main.GetComponent<Datos>().preguntas;
		IDictionary datos = (IDictionary) preguntas[GameManager.pantallaSeleccionada];
		GameManager.respuestaCorrecta = datos["respuesta"].ToString().ToLower();
		GameManager.imagenPregunta = datos["img"].ToString();
		// An empty tipo is displayed as "...".
		GameManager.tipo = string.IsNullOrEmpty(datos["tipo"].ToString()) ? "..." : datos["tipo"].ToString();
		GameManager.info = datos["info"].ToString();
		GameManager.link = datos["link"].ToString();
		tipo.GetComponent<TextMesh>().text = GameManager.tipo;
		// The image is shown only when img is non-empty. Its texture is taken from Datos.imagenes
		// at the same index and turned into a sprite at 100 pixels per unit, with the pivot at the
		// lower-left corner.
		if(GameManager.imagenPregunta != string.Empty)
		{
			Texture2D asset = Camera.main.GetComponent<Datos>().imagenes[GameManager.pantallaSeleccionada];
			Sprite s = Sprite.Create(asset, new Rect(0,0, asset.width, asset.height), Vector3.zero, 100.0f);
			img.GetComponent<SpriteRenderer>().sprite = s;
			img.SetActive(true);
			img.animation["fadeImg"].speed = 1f;
			img.animation["fadeImg"].normalizedTime = 0f;
			img.animation.Play("fadeImg");
		}
		// The limit must be an integer string or int.Parse throws. A value of 0 makes the header
		// treat time as already up on its next frame.
		GameManager.tiempoRespuesta = int.Parse(datos["tiempo_respuesta"].ToString());
		ControladorHeader.contadorActual = GameManager.tiempoRespuesta;
		// Read question ids are stored per category as a semicolon-separated list, so ids 4 then 9
		// give "4;9". Replaying a question appends its id again.
		string cadenaPreguntasLeidas =  PlayerPrefs.GetString("preguntas_" + GameManager.categoriaActual);	
		if(cadenaPreguntasLeidas != string.Empty )
		{
			cadenaPreguntasLeidas = cadenaPreguntasLeidas + ";" + datos["id"].ToString();
		}
		else
		{
			cadenaPreguntasLeidas = datos["id"].ToString();
		}
		PlayerPrefs.SetString("preguntas_" + GameManager.categoriaActual, cadenaPreguntasLeidas);
		ControladorTeclado.instancia.inicializar();
		ControladorTablero.instancia.inicializar();
		GameManager.jugando = true;
		GameManager.ocultarBanner();
	}
	
	IEnumerator cerrarPregunta()
	{
		ControladorTeclado.instancia.destruir();
		Util.instancia.animacion(gameObject, "mostrarGUIJuego", -1);
		img.SetActive(false);
		yield return new WaitForSeconds(animation["mostrarGUIJuego"].length);
		// After a right answer resultado has already advanced pantallaSeleccionada, so after the
		// last screen it equals PANTALLAS_POR_NIVEL and the round ends. After a wrong answer the
		// same screen is offered again.
		if(GameManager.pantallaSeleccionada < GameManager.PANTALLAS_POR_NIVEL)
		{
			StartCoroutine(mostrarCartelAccion());
		}
		else
		{
			// The final panel appears only when the current category is the last one in
			// Datos.categorias. Otherwise the bonus is reset and the stats are shown.
			if(GameManager.indiceCategoria+1 == Datos.instancia.categorias.Count)
			{
				mostrarFinal();	
			}
			else
			{
				mostrarStats();		
			}
		}
		// The increment comes after mostrarCartelAccion has run up to its first yield, so that
		// coroutine's interstitial check sees the previous count.
		contadorIntersticial++;
		botonApretado = false;
		tiempo = false;
		GameManager.mostrarBanner();
	}

	private void mostrarFinal()
	{
		ControladorFinal.instancia.inicializar();
	}

	private void mostrarStats()
	{
		ControladorBonus.instancia.resetearBonus();
		StatsHandler.instancia.inicializar();
	}

	public void tiempoCompleto()
	{
		tiempo = true;
	}

	IEnumerator mostrarCartel()
	{
		GameObject mensaje = cartel.transform.FindChild("Mensaje").gameObject;
		GameObject fondoCartel = cartel.transform.FindChild("fondoCartel").gameObject;
		mensaje.GetComponent<SpriteRenderer>().sprite = spriteMensaje;
		// rc chooses the right or wrong styling. On a right answer, tiempo picks puntajePregunta
		// or puntajePreguntaTiempo, and adicionaPuntaje set to false shows "Sin puntaje" instead
		// of points.
		if(rc)
		{
			cartel.GetComponent<SpriteRenderer>().color = colores[0];
			puntajeGanadoCartel.GetComponent<TextMesh>().color = colores[4];
			if(!tiempo)
			{
				if(adicionaPuntaje)
				{
					puntajeGanadoCartel.GetComponent<TextMesh>().text = "+" + GameManager.puntajePregunta;
				}
				else
				{
					puntajeGanadoCartel.GetComponent<TextMesh>().text = "Sin puntaje";
				}
			}
			else
			{
				if(adicionaPuntaje)
				{
					puntajeGanadoCartel.GetComponent<TextMesh> ().text = "+" + GameManager.puntajePreguntaTiempo;
				}
				else
				{
					puntajeGanadoCartel.GetComponent<TextMesh>().text = "Sin puntaje";
				}
			}
			fondoCartel.GetComponent<SpriteRenderer>().color = colores[2];
		}
		else
		{
			cartel.GetComponent<SpriteRenderer>().color = colores[1];
			puntajeGanadoCartel.GetComponent<TextMesh>().color = colores[5];
			fondoCartel.GetComponent<SpriteRenderer>().color = colores[3];
			// A wrong result with tiempoRespuesta at 0 swaps the message sprite for cartelTiempo.
			if(GameManager.tiempoRespuesta == 0)
			{
				mensaje.GetComponent<SpriteRenderer>().sprite = cartelTiempo;
			}
		}
		cartel.animation["cartel"].speed = 1f;
		cartel.animation["cartel"].normalizedTime = 0f;
		cartel.animation.Play("cartel");
		yield return new WaitForSeconds(cartel.animation["cartel"].length);
		mensaje.animation["mensajeRespuesta"].speed = 1f;
		mensaje.animation["mensajeRespuesta"].normalizedTime = 0f;
		mensaje.animation.Play("mensajeRespuesta");
		// The message stays up for DURACION_CARTEL seconds. Then sign and message play backwards,
		// and cerrarPregunta starts at once without waiting for them.
		yield return new WaitForSeconds(GameManager.DURACION_CARTEL);
		mensaje.animation["mensajeRespuesta"].speed = -1f;
		mensaje.animation["mensajeRespuesta"].normalizedTime = 1f;
		mensaje.animation.Play("mensajeRespuesta");
		cartel.animation["cartel"].speed = -1f;
		cartel.animation["cartel"].normalizedTime = 1f;
		cartel.animation.Play("cartel");
		StartCoroutine(cerrarPregunta());
	}

	public void crearAyuda()
	{
		// Takes the letter of the first board block whose letraFalsa is empty, then presses the
		// first active key showing that letter.
		string letra = string.Empty;
		foreach(GameObject b in ControladorTablero.instancia.bloques)
		{
			if(b.GetComponent<BloqueLetra>().letraFalsa == string.Empty)
			{
				letra = b.GetComponent<BloqueLetra>().letra;
				break;
			}
		}
		bool encontro = false;
		foreach(GameObject t in ControladorTeclado.instancia.teclas)
		{
			if(t.activeInHierarchy)
			{
				if(t.transform.FindChild("Letra").GetComponent<TextMesh>().text == letra)
				{
					StartCoroutine(ControladorTeclado.instancia.apretarTecla(t));
					encontro = true;
					break;
				}
			}
		}
		// If no active key matches, one block is cleared through eliminarBloqueFalso, which calls
		// this method again.
		if(!encontro)
		{
			eliminarBloqueFalso();
		}
	}

	public void eliminarBloqueFalso()
	{
		foreach(GameObject b in ControladorTablero.instancia.bloques)
		{
			BloqueLetra bl = b.GetComponent<BloqueLetra>();
			// Only the first block whose letraFalsa is set and differs from letra is returned. The
			// two methods keep calling each other until a key matches or no such block remains.
			if(bl.letraFalsa != bl.letra && bl.letraFalsa != string.Empty)
			{
				StartCoroutine(ControladorTablero.instancia.devolverLetra(b));
				crearAyuda();
				break;
			}
		}
	}

	public IEnumerator resultado(bool correcto)
	{
		GameManager.jugando = false;
		botonApretado = true;
		if(correcto)
		{
			rc = true;
			ReproducirSonido.sonido(sonidoCorrecto, transform.position);
			puntajeGanadoCartel.GetComponent<TextMesh> ().text = "+" + GameManager.puntajePregunta + " pts";
			if(!tiempo)
			{
				// A nonzero value under the key category_screen (for example "3_2") withholds the
				// points and sets adicionaPuntaje to false. A key that was never set reads as 0.
				if(PlayerPrefs.GetInt(GameManager.categoriaActual + "_" + GameManager.pantallaSeleccionada) == 0)
				{
					// puntajePregunta is a string parsed here. The time-up branch adds the integer
					// puntajePreguntaTiempo and does not raise the bonus counter.
					GameManager.puntaje += int.Parse(GameManager.puntajePregunta);
					ControladorBonus.contador++;
				}
				else
				{
					adicionaPuntaje = false;
				}
			}
			else
			{
				if(PlayerPrefs.GetInt(GameManager.categoriaActual + "_" + GameManager.pantallaSeleccionada) == 0)
				{
					GameManager.puntaje += GameManager.puntajePreguntaTiempo;
				}
				else
				{
					adicionaPuntaje = false;
				}
			}
			GameManager.respuestasCorrectas++;
			GameManager.monedas+= GameManager.MONEDAS_POR_PREGUNTA;
			// Progress advances only when the answered screen is the furthest reached one and the
			// current category matches the saved categoriaActual.
			if(GameManager.pantallaActual == GameManager.pantallaSeleccionada && PlayerPrefs.GetInt("categoriaActual") == GameManager.categoriaActual)
			{
				GameManager.pantallaActual++;
				PlayerPrefs.SetInt("pantallaActual", GameManager.pantallaActual);
			}
			GameManager.save();
			// This runs after the save, so cerrarPregunta's end check and the next question both
			// use the following screen.
			GameManager.pantallaSeleccionada++;
			ControladorPantallas.instancia.recalcular();
		}
		else
		{
			rc = false;
			ReproducirSonido.sonido(sonidoError, transform.position);
			// Vibration happens only when the sounds setting equals 1.
			if(GameManager.sonidos == 1)
			{
				Handheld.Vibrate();
			}
			// A wrong answer resets the bonus streak and leaves pantallaSeleccionada unchanged.
			ControladorBonus.contador = 0;
		}
		StartCoroutine(mostrarCartel());
		yield return null;
	}

	public void setRc()
	{
		rc = true;
	}
}
