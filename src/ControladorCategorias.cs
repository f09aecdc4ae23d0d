/*
 * Shows the category list on the levels screen and starts a chosen category. inicializar moves the
 * camera there, shows a loading indicator and asks Datos for the categories. trigger receives the
 * outcome and, when there is no error, builds or re-shows the blocks. Update handles Escape, a
 * vertical drag of contenedorMovible between bottomY and topY with decaying momentum after
 * release, and taps that open a category. cargarPreguntas stores the chosen category in
 * GameManager, hides all blocks and requests that category's questions.
 */
using UnityEngine;
using System.Collections;

public class ControladorCategorias : MonoBehaviour
{
	public static ControladorCategorias instancia;
	public GameObject referenciaBottom;
	public GameObject contenedorMovible;
	public AudioClip sonido;
	/// <summary>
	/// Only element 1 is read, for categories at 100 percent.
	/// </summary>
	public Sprite[] spriteEstado = new Sprite[2];
	public Sprite[] spriteEstado2 = new Sprite[2];
	public Color[] coloresPorcentaje = new Color[2];
	private bool botonApretado;
	private GameObject cargando;
	private GameObject botonPresionado;
	/// <summary>
	/// Empty until the first build; imprimirBloquesCategorias uses a Length of 0 to choose between
	/// creating the blocks and re-showing the existing ones.
	/// </summary>
	public GameObject[] bloquesCategoria;
	private GameObject enlace;
	private float altoContenedorCategorias;
	private float topY;
	private float bottomY;
	private float posicionPrimerTouch;
	private GameObject fondoTitulo;
	private float ultimoToque;
	private float posicionContenedorCategorias;
	/// <summary>
	/// Per-frame drop in the container's y recorded while dragging and reused as momentum after
	/// release; a positive value means the list is moving down.
	/// </summary>
	private float velocidadBloqueCategorias;
	private float ultimaPosicion;
	private float posicionPrimerBloque;
	private GameObject fondoNegro;
	private Vector3 medidasBloque;
	private Vector2 posTemp;

	void Awake ()
	{
		if (instancia == null) {
			instancia = this;
		}
	}
	
	void Start ()
	{
		// Created once at the levels screen's x and hidden at once; mostrarCargando and
		// ocultarCargando only toggle it.
		cargando = Instantiate (Resources.Load ("CargandoGrande"), new Vector3 (ControladorCamara.POSICION_NIVELES, 1), Quaternion.identity) as GameObject;
		ocultarCargando ();	
	}

	public IEnumerator inicializar ()
	{
		// Returns false while the camera is inside its 0.25 s lock, and in that case nothing is
		// loaded.
		if (ControladorCamara.instancia.cambiarCamara (this.gameObject)) {
			Util.instancia.animacion(Camera.main.gameObject,"colorCamara", 1);
			mostrarCargando ();
			StartCoroutine(Datos.instancia.getCategorias());
			yield return null;
		}
	}

	public void trigger (bool error)
	{
		ocultarCargando();

		// On error only the loading indicator is hidden, and no blocks appear.
		if (!error) {
			StartCoroutine (imprimirBloquesCategorias ());
		}
	}

	void Update ()
	{
		if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_NIVELES) {
			if (Input.GetKeyDown (KeyCode.Escape)) {
				// Escape returns to the presentation screen unless a camera move is locked or a
				// popup is open.
				if (ControladorCamara.cambiar && !GameManager.popup) {
					ControladorPresentacion.instancia.inicializar ();
				}
			}
			
			float posicionNueva = 0;
			float velocidad = 0;
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch (0);
				// Began records the touched collider and screen point for the later tap test. It
				// also stores the finger's y and the container's y as the drag origin.
				if (touch.phase == TouchPhase.Began && !botonApretado) {
					RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
					if (hit2D.collider) {
							enlace = hit2D.collider.gameObject;
							posTemp = touch.position;
					}
					posicionPrimerTouch = Camera.main.ScreenToWorldPoint (touch.position).y;
					posicionContenedorCategorias = contenedorMovible.transform.position.y;
			
				} else if (touch.phase == TouchPhase.Moved) {
				
					float posicionNuevaTouch = Camera.main.ScreenToWorldPoint (touch.position).y;
					// The offset is measured from the touch start rather than the last frame, so
					// the list follows the finger. Example: start at 2.0, finger now at 2.7,
					// container started at 1.0, giving a new y of 1.7 before clamping to the
					// limits.
					velocidad = posicionNuevaTouch - posicionPrimerTouch;
			
					if (contenedorMovible.transform.position.y >= bottomY) {
						if (contenedorMovible.transform.position.y <= topY) {
							posicionNueva = Mathf.Clamp (posicionContenedorCategorias + velocidad, bottomY, topY);
							contenedorMovible.transform.position = new Vector3 (contenedorMovible.transform.position.x, posicionNueva, contenedorMovible.transform.position.z);
							// ultimaPosicion still holds last frame's y at this point, so this is
							// the per-frame movement that becomes momentum on release.
							velocidadBloqueCategorias = ultimaPosicion - contenedorMovible.transform.position.y;
						}
					}
				} else if (touch.phase == TouchPhase.Ended) {
					RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
					if (hit2D.collider) {
						bool cargarCategoria = false;
						// A release counts as a tap only within 0.5 world units vertically of
						// where the touch began, and only on the same BloqueCategoria collider hit
						// at Began. Example: began at y 1.0; ending at 1.4 opens the category,
						// while 1.6 counts as a scroll.
						Vector3 pTemp = Camera.main.ScreenToWorldPoint (posTemp);
						Vector3 pEndBottom = Camera.main.ScreenToWorldPoint (touch.position);
						Vector3 rangoMax = pTemp;
						rangoMax.y += 0.5f;

						Vector3 rangoMin = pTemp;
						rangoMin.y -= 0.5f;

						if (pEndBottom.y <= rangoMax.y && pEndBottom.y >= rangoMin.y) {
							cargarCategoria = true;
						}
						if (cargarCategoria) {
							if (enlace == hit2D.collider.gameObject && hit2D.collider.tag == "BloqueCategoria") {
								StartCoroutine (cargarPreguntas (enlace));
							}
						}
					}
				}
				
			} else {
				if (velocidadBloqueCategorias != 0) {
					// With no touch, momentum is capped at 0.6 units per frame and decays toward 0
					// by 0.4 units per second; the clamps stop it from crossing zero. Example: 0.6
					// fades to 0 after about 1.5 s.
					velocidadBloqueCategorias = Mathf.Clamp (velocidadBloqueCategorias, -0.6f, 0.6f);
					if (velocidadBloqueCategorias > 0) {
						velocidadBloqueCategorias = velocidadBloqueCategorias - (0.4f * Time.deltaTime);
						velocidadBloqueCategorias = Mathf.Clamp (velocidadBloqueCategorias, 0, 100);
					} else if (velocidadBloqueCategorias < 0) {
						velocidadBloqueCategorias = velocidadBloqueCategorias + (0.4f * Time.deltaTime);
						velocidadBloqueCategorias = Mathf.Clamp (velocidadBloqueCategorias, -100, 0);
					}
				
					if (contenedorMovible.transform.position.y >= bottomY) {
						if (contenedorMovible.transform.position.y <= topY) {
							posicionNueva = Mathf.Clamp (contenedorMovible.transform.position.y - (velocidadBloqueCategorias), bottomY, topY);
							contenedorMovible.transform.position = new Vector3 (contenedorMovible.transform.position.x, posicionNueva, contenedorMovible.transform.position.z);
						}
					}
				}
			}
			ultimaPosicion = contenedorMovible.transform.position.y;
		}
	}

	public IEnumerator imprimirBloquesCategorias ()
	{
		// The first call builds one block per entry in Datos.instancia.categorias; later calls
		// only reactivate the existing blocks and refresh their state.
		if (bloquesCategoria.Length==0) {
			IList categorias = Datos.instancia.categorias;
			float separacionEntreBloques = 0.1f;
			// A throwaway instance is made only to measure the background sprite's size, then
			// destroyed.
			GameObject referencia = (GameObject)Instantiate (Resources.Load ("BloqueCategoria"));
			medidasBloque = referencia.transform.FindChild ("Contenedor").FindChild ("FondoCategoria").GetComponent<SpriteRenderer> ().bounds.size;		
			Destroy (referencia);
			int i = 0;
			bloquesCategoria = new GameObject[categorias.Count];
			Transform padre = contenedorMovible.transform;
			// Example: blocks 1.0 tall with a 0.1 gap and 8 categories give a list height of 8.8.
			altoContenedorCategorias = (medidasBloque.y + separacionEntreBloques) * categorias.Count;
			foreach (IDictionary categoria in categorias) {
				// The unlock state is read from PlayerPrefs per category id; a missing key reads
				// as 0, which means locked.
				int habilitada = PlayerPrefs.GetInt ("categoria_habilitada_" + categoria ["id"].ToString ());
				bloquesCategoria [i] = Instantiate (Resources.Load ("BloqueCategoria")) as GameObject;
				// The first category is always unlocked, and its y sets the top of the list at
				// half a block below the container's origin.
				if (i == 0) {
					habilitada = 1;
					posicionPrimerBloque = 0 - (medidasBloque.y / 2);
				}
				bloquesCategoria [i].transform.parent = padre;
				float posicionX = 0;
				// Each following block sits one block height plus the gap lower. With a height of
				// 1.0 and a gap of 0.1, block 2 is at -0.5 - 2.2 = -2.7.
				float posicionY = posicionPrimerBloque - ((medidasBloque.y + separacionEntreBloques) * i);
				Vector3 pos = bloquesCategoria [i].transform.position;
				Vector2 nuevaPosicion = new Vector3 (posicionX, posicionY, pos.z);
				bloquesCategoria [i].transform.localPosition = nuevaPosicion;
				bloquesCategoria [i].AddComponent<BloqueCategoria> ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().id = categoria ["id"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().nombre = categoria ["nombre"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().puntaje = categoria ["puntaje_preguntas"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().i = i;
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().habilitada = habilitada;
				GameObject texto = bloquesCategoria [i].transform.FindChild ("Contenedor").FindChild ("Nombre").gameObject;
				texto.renderer.sortingLayerName = "Presentacion";
				texto.renderer.sortingOrder = 5;
				texto.GetComponent<TextMesh> ().text = categoria ["nombre"].ToString ();
				
				recalcular (bloquesCategoria [i], habilitada);
				string nombreCat = categoria ["nombre"].ToString ();
				// Names longer than 15 characters get a font size of 30.
				if (nombreCat.Length > 15) {
					texto.GetComponent<TextMesh> ().fontSize = 30;
				}

				// Waiting half of each block's animation length staggers the entries, with one
				// sound per block.
				yield return new WaitForSeconds (bloquesCategoria [i].animation ["bloqueCategoria"].length / 2);
				ReproducirSonido.sonido (sonido, transform.position);
				i++;
			}
			// bottomY is the container's starting y, so the list cannot be dragged below where it
			// began. topY is the list height minus the container's distance above
			// referenciaBottom, which caps how far the list can be pushed up.
			bottomY = contenedorMovible.transform.position.y;
			float temp = padre.position.y - referenciaBottom.transform.position.y;
			topY = altoContenedorCategorias - temp;
		} else {
			int i = 0;
			foreach (GameObject bc in bloquesCategoria) {
				int habilitada = bc.GetComponent<BloqueCategoria> ().habilitada;
				// The first category is unlocked here as well; every other block keeps the
				// habilitada value stored on it.
				if (i == 0) {
					habilitada = 1;
				}
				bc.SetActive (true);
				recalcular (bc, habilitada);
				i++;
			}
		}
		
		yield return null;
	}

	public void recalcular (GameObject bloque, int habilitada)
	{
		GameObject nombre = bloque.transform.FindChild ("Contenedor").FindChild ("Nombre").gameObject;
		GameObject porcentaje = bloque.transform.FindChild ("Contenedor").FindChild ("porcentajeCategoria").gameObject;
		GameObject fondoBlancoStats = bloque.transform.FindChild ("Contenedor").FindChild ("fondoBlancoStats").gameObject;
		GameObject fondoVariableStats = fondoBlancoStats.transform.FindChild ("fondoVariableStats").gameObject;
		GameObject estado = bloque.transform.FindChild ("Contenedor").FindChild ("Estado").gameObject;
		GameObject estado2 = bloque.transform.FindChild ("Contenedor").FindChild ("Estado2").gameObject;
		
		// A locked block shows only the padlock and the name, and the name moves to its parent's
		// origin.
		if (habilitada == 0) {
			bloque.transform.FindChild ("Contenedor").FindChild ("Candado").gameObject.SetActive (true);
			porcentaje.SetActive (false);
			fondoBlancoStats.SetActive (false);
			estado.SetActive (false);
			estado2.SetActive (false);
			nombre.transform.localPosition = Vector3.zero;
		} else {
			porcentaje.SetActive (true);
			fondoBlancoStats.SetActive (true);
			estado.SetActive (true);
			bloque.transform.FindChild ("Contenedor").FindChild ("Candado").gameObject.SetActive (false);
			// The stored completion percentage for this category id, 0 when the key is missing.
			int puntaje = PlayerPrefs.GetInt ("porcentaje_categoria_" + bloque.GetComponent<BloqueCategoria> ().id);
			
			// At 100 or more, both status icons switch to their second sprite and the first one is
			// tinted green.
			if (puntaje >= 100) {
				estado.GetComponent<SpriteRenderer> ().sprite = spriteEstado [1];
				estado2.GetComponent<SpriteRenderer> ().sprite = spriteEstado2 [1];
				estado.GetComponent<SpriteRenderer> ().color = Color.green;
			}
			porcentaje.GetComponent<TextMesh> ().text = puntaje + "%";
			float puntoDecimal = 0.98f;
			// The progress bar's x scale is the percentage of 0.98: 50 percent gives 0.49 and 100
			// percent gives 0.98.
			float medidaX = (puntaje * puntoDecimal) / 100;
			fondoVariableStats.transform.localScale = new Vector3 (medidaX, fondoVariableStats.transform.localScale.y, 0);
		}
	}

	IEnumerator cargarPreguntas (GameObject o)
	{
		// The tap hits a child collider, so the block root that holds BloqueCategoria is two
		// parents up.
		o = o.transform.parent.parent.gameObject;
		// Taps on locked categories, and taps made while another selection is being processed, are
		// ignored.
		if (o.GetComponent<BloqueCategoria> ().habilitada == 1 && !botonApretado) {
			ReproducirSonido.sonido (sonido, transform.position);
			botonApretado = true;
			botonPresionado = o;
			string categoria = o.GetComponent<BloqueCategoria> ().id;
			string nombreCategoria = o.GetComponent<BloqueCategoria> ().nombre;
			GameManager.puntajePregunta = botonPresionado.GetComponent<BloqueCategoria> ().puntaje;
			GameManager.indiceCategoria = botonPresionado.GetComponent<BloqueCategoria> ().i;

			// Datos.instancia.preguntas is cleared only when the category changes; the
			// categoriaActual PlayerPrefs key is written only if it is not already present.
			if (int.Parse (botonPresionado.GetComponent<BloqueCategoria> ().id) != GameManager.categoriaActual) {
				Datos.instancia.preguntas = null;	
				GameManager.categoriaActual = int.Parse (botonPresionado.GetComponent<BloqueCategoria> ().id);
				if (!PlayerPrefs.HasKey ("categoriaActual")) {
					PlayerPrefs.SetInt ("categoriaActual", GameManager.categoriaActual);
				}
			}
			botonPresionado.animation.Play ("boton");
			
			// Waits for the press animation to finish before hiding every block and requesting the
			// questions, and the loading indicator is left showing.
			yield return new WaitForSeconds (botonPresionado.animation ["boton"].length);
			foreach (GameObject bc in bloquesCategoria) {
				if (bc != null) {
					bc.SetActive (false);
				}
			}
			GameManager.categoriaActual = int.Parse (categoria);
			GameManager.nombreCategoriaActual = nombreCategoria;
			StartCoroutine(Datos.instancia.getPreguntas());
			botonApretado = false;
			mostrarCargando ();			
		}
	}
	
	void comenzarJuego ()
	{
		// SendMessage calls cambiarCamara on the main camera's components, with the screens view
		// as the target.
		Camera.main.SendMessage ("cambiarCamara", ControladorPantallas.instancia.gameObject);
	}

	public void mostrarCargando ()
	{
		if (cargando != null) {
			cargando.SetActive (true);
		}
	}

	public void ocultarCargando ()
	{
		if (cargando != null) {
			cargando.SetActive (false);
		}
	}
}
