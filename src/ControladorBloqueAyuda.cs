/*
 * Turns a tap on the help block into one spent help. Update raycasts a single touch and, on a
 * "BloqueAyuda" hit during play, calls accionarAyuda. That method either consumes a help and asks
 * ControladorJuego to create one, or opens the store when no helps remain. determinarEstado
 * refreshes the label from GameManager.ayudas and re-arms the button, so it runs after each use.
 */
using UnityEngine;

public class ControladorBloqueAyuda : MonoBehaviour
{
	public static ControladorBloqueAyuda instancia = null;
	public AudioClip sonidoError;
	public AudioClip sonidoAyuda;
	public Color colorDeshabilitado;
	private GameObject moduloJuego = null;
	/// <summary>
	/// Cleared when a help is used and set again by determinarEstado, so a second tap cannot spend
	/// another help before the state is refreshed.
	/// </summary>
	private bool botonAutorizado;
	private bool habilitado;
	private TextMesh cantidad;
	private ControladorTablero ct;

	void Awake ()
	{
		if (instancia == null) {
			instancia = this;
		}
		moduloJuego = GameObject.Find ("Juego");
		cantidad = transform.FindChild ("cantidadAyudas").GetComponent<TextMesh> ();
		ct = GameObject.Find ("Tablero").GetComponent<ControladorTablero> ();
	}

	void Start ()
	{
		botonAutorizado = true;
		determinarEstado();
	}
	
	void Update ()
	{
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			
			if (hit2D.collider && GameManager.clickHabilitado) {
				GameObject Boton = hit2D.collider.gameObject;
				if (touch.phase == TouchPhase.Began && botonAutorizado) {
					switch (Boton.tag) {
			
					case "BloqueAyuda":
							if(GameManager.jugando){
								accionarAyuda(Boton);
							}
							
						break;
					default:
						break;
					}
				}
			}
		}
	}
	
	void accionarAyuda (GameObject bloque)
	{
		if (GameManager.ayudas > 0) {
			// A help is spent only while fewer letters have been entered than the board has
			// blocks, that is, while at least one block is still empty.
			if (ControladorTablero.letrasIngresadas < ct.bloques.Length && GameManager.jugando) {
				GameManager.ayudas--;
				ReproducirSonido.sonido (sonidoAyuda, this.transform.position);
				bloque.animation.Play ();
				botonAutorizado = false;
				moduloJuego.GetComponent<ControladorJuego> ().crearAyuda ();
				determinarEstado ();
			}
		} else {
			ControladorStore.instancia.inicializar ();
		}
	}
	
	public void determinarEstado ()
	{
		if (GameManager.ayudas > 0) {
			habilitar ();
		} else {
			deshabilitar ();
		}
		botonAutorizado = true;
	}

	private void habilitar()
	{
		this.GetComponent<BoxCollider2D> ().enabled = true;
		this.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
		cantidad.text = "("+GameManager.ayudas+")";
	}

	private void deshabilitar()
	{
		cantidad.text = " Gratis";
	}
}
