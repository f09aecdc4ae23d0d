using System.Collections;
using UnityEngine;

/// <summary>
/// Controlador tablero: De este script salen las respuestas de los bloques. Tambien determina la posicion e inicializa todo antes de comenzar el juego
/// </summary>
public class ControladorTablero : MonoBehaviour {
	
	static public ControladorTablero instancia;
	static public int numeroLetra;
	static public int letrasIngresadas;
	public AudioClip sonidoError;
	public AudioClip sonidoQuitarLetra;
	
	private float anchoCamara, separacionTeclas, margenes, sizeTeclasX, sizeTeclasY, escalaTeclas; 
	private Vector3 posicionInicial;
	public GameObject[] bloques; 
	private int cantidadLetras;
	private string[] arrayPalabras;
	
	private GameObject teclado;
	private ControladorTeclado ct;
	
	private string respuestaCorrecta;
	
	// Estas 2 rutinas las existentes para crear toda la respuesta desde el principio
	//---------------------------- Awake 1 ---------------------------------------
	void Awake ()
	{
		if (instancia == null) {
			instancia = this;
		}
		teclado = GameObject.Find ("Teclado");
		ct = teclado.GetComponent<ControladorTeclado> ();
		posicionInicial = transform.position;
	}
	
	//----------------------------- Inicializar 2 ------------------------
	public void inicializar ()
	{
		numeroLetra = 0;
		letrasIngresadas = 0;
		// The answer is split into rows on space, comma, period, colon and tab. Consecutive
		// separators produce empty rows that take a row's height but hold no blocks.
		arrayPalabras = GameManager.respuestaCorrecta.Split (new char[] {' ', ',', '.', ':', '\t'});
		// One block per character of the rows, so separators get no block.
		bloques = new GameObject[string.Concat (arrayPalabras).Length];
		GameManager.letras = GameManager.respuestaCorrecta.ToCharArray ();
		// Order matters: sizes come from the longest word, blocks are placed using those sizes,
		// and letters go into the blocks that now exist.
		determinarMedidas ();
		crearBloques ();
		ingresarLetras ();
	}
	
	//-------------------------- Update ---------
	void Update ()
	{
		if (Input.touchCount == 1) {
			Touch touch = Input.GetTouch (0);
			RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (touch.position), Vector3.zero);
			if (hit.collider && GameManager.clickHabilitado) {
				GameObject o = hit.collider.gameObject;
				if (touch.phase == TouchPhase.Began) {
					if (o.tag == "BloqueLetra" && GameManager.jugando) {
						StartCoroutine ( devolverLetra (o));
					}
				}
			}
		}
	}
	
	// Al devolver una letra deshabilito el collider hijo de la letra incorrecta, para que no se pueda cliquear, 
	// y habilito el collider de la tecla correspondiente
	/// <summary>
	/// Cuando tocamos la letra del tablero, la devolvemos al teclado
	/// </summary>
	/// <param name="o">
	/// Letra que tocamos para devolver / <see cref="GameObject"/>
	/// </param>
	public IEnumerator devolverLetra (GameObject o)
	{
		ReproducirSonido.sonido (sonidoQuitarLetra, transform.position);
		o.GetComponent<BloqueLetra> ().animacionOcultarLetra ();
		// teclaReferencia indexes the keyboard key the letter came from; that key is re-enabled
		// and shown again.
		ct.teclas[o.GetComponent<BloqueLetra>().teclaReferencia].GetComponent<BoxCollider2D>().enabled = true;
		ct.teclas [o.GetComponent<BloqueLetra> ().teclaReferencia].SetActive (true);
		// Invierto la animacion para la tecla devuelta, asi hace un pop back up
		ct.teclas [o.GetComponent<BloqueLetra> ().teclaReferencia].animation ["tecla"].speed = -1;
		ct.teclas [o.GetComponent<BloqueLetra> ().teclaReferencia].animation ["tecla"].normalizedTime = 1;
		ct.teclas [o.GetComponent<BloqueLetra> ().teclaReferencia].animation.Play ("tecla");
		// The board block's collider is disabled so the same letter cannot be returned twice.
		o.GetComponent<BoxCollider2D> ().enabled = false;
		yield return new WaitForSeconds (0);
		// A full board means the error animation may be showing, so it is reversed before the
		// count drops below full.
		if (letrasIngresadas == bloques.Length) {
			normalizarTablero ();
		}
		letrasIngresadas--;
	}
	
	/// <summary>
	/// Maneja los bloques en caso de que la respuesta sea erronea
	/// </summary>
	public void respuestaIncorrecta ()
	{
		ReproducirSonido.sonido (sonidoError, transform.position);
		if (GameManager.vibracion == 1) {
			Handheld.Vibrate ();
		}
		foreach (GameObject b in bloques) {
			GameObject interno = b.transform.FindChild ("Interno").gameObject;
			interno.animation ["error"].speed = 1;
			interno.animation ["error"].normalizedTime = 0;
			interno.animation.Play ("error");
		}
		ControladorTeclado.ingresando = false;
		ControladorBonus.contador = 0;
	}
	
	/// <summary>
	/// Normaliza el tablero en caso de que se devuelva una letra.
	/// </summary>
	public void normalizarTablero ()
	{
		foreach (GameObject b in bloques) {
			GameObject interno = b.transform.FindChild ("Interno").gameObject;
			interno.animation ["error"].speed = -1;
			interno.animation ["error"].normalizedTime = 1;
			interno.animation.Play ("error");
		}
	}
	
	// Esta ruitina la usamos para comenzar a armar el tablero
	private void determinarMedidas ()
	{
		/*determina el ancho de la camara
		 * determina la separacion de las teclas entre si, con respecto al ancho de la camara
		 * determina los margenes, con respecto al ancho
		 * determina cuanto tiene que medir de ancho cada tecla
		 * determina el ancho de la frase mas larga.
		 */
		// determina el ancho de la frase mas larga.
		int anchoMax = 0;
		for (int i = 0; i < arrayPalabras.Length; i++) {
			if (arrayPalabras [i].Length > anchoMax) {
				anchoMax = arrayPalabras [i].Length;
			}
		}
		// determina la separacion de las teclas entre si, con respecto al ancho de la camara
		separacionTeclas = 0.05f;
		// determina los margenes, con respecto al ancho.
		margenes = 0.2f;
		// determina el ancho de la camara
		float cameraHeight = Camera.main.orthographicSize * 2;
		anchoCamara = cameraHeight / Screen.height * Screen.width;
		// determina el ancho total para las teclas
		float totalAnchoTeclas = anchoCamara - (margenes * 2 + separacionTeclas * (Mathf.Clamp(anchoMax, 7, 20) - 1));
		// determina cuanto tiene que medir de ancho cada tecla
		float sizeTecla = totalAnchoTeclas / Mathf.Clamp (anchoMax,7,20);
		sizeTeclasX = sizeTecla;
		// Instancio un bloque, guarda su valor de relacion final.
		GameObject b1 = Instantiate (Resources.Load ("Tecla")) as GameObject;
		// determina su alto
		float alto = b1.renderer.bounds.size.x;
		// determina la relacion entre el alto obtenido y el sizeTecla
		float relacion = sizeTecla * b1.transform.localScale.x / alto;
		// setea su escala con ese numero
		b1.transform.localScale = new Vector3 (relacion, relacion, 1);
		// determina el alto real que queda. 
		// Si la tecla es cuadrada, queda en 1. Si es forma rectangulas, queda en otro punto. 
		// Este alto, multiplicado por la cantidad de palabras, va a ser el necesario para determinar la posicion en Y de nuestro tablero
		sizeTeclasY = b1.renderer.bounds.size.y;
		// escalaTecla
		escalaTeclas = relacion;
		// The sample key is needed only for measuring.
		Destroy (b1);
	}
	
	// Creacion de bloques
	public void crearBloques ()
	{
		float xInicial = 0;
		int contadorBloque = 0;
		// Creacion de filas
		for (int filas = 0; filas < arrayPalabras.Length; filas++) {
			GameObject emptyObject = new GameObject ();
			emptyObject.transform.parent = transform;
			float yposi = 0;
			if (filas > 0) {
				// Rows go downward, each sizeTeclasY plus the gap below the previous one.
				yposi = -(sizeTeclasY * filas + separacionTeclas * filas);
			}
			// Creacion de columnas
			for (int col = 0; col < arrayPalabras [filas].Length; col++) {
				bloques [contadorBloque] = Instantiate (Resources.Load ("BloqueLetra")) as GameObject;
				bloques [contadorBloque].name = "Tecla_" + col;
				bloques [contadorBloque].transform.parent = transform;
				bloques [contadorBloque].transform.localScale = new Vector3 (escalaTeclas, escalaTeclas, 1);
				// Le decimos a este objeto que su padre es el objeto vacio
				bloques [contadorBloque].transform.parent = emptyObject.transform;
				float xposi = xInicial;
				// Determinamos posicion en X
				if (col > 0) {
					xposi = xInicial + (sizeTeclasX + separacionTeclas) * col;
				}
				bloques [contadorBloque].transform.localPosition = new Vector3 (xposi, yposi, 1);
				contadorBloque++;
			}
			// Calculamos el ancho total de la fila sin margenes (solo las teclas)
			float posiX = sizeTeclasX * arrayPalabras [filas].Length + separacionTeclas * (arrayPalabras [filas].Length - 1);
			posiX /= 2;
			posiX -= sizeTeclasX / 2;
			// Seteamos la posicion de cada fila, para que quede centrada respecto al GameObject principal
			emptyObject.transform.localPosition = new Vector3 (-posiX, emptyObject.transform.position.y, emptyObject.transform.position.z);
		}
		// Obtenemos la posicion del ultimo GameObject, y lo centramos respecto a la camara
		float posiY = arrayPalabras.Length * sizeTeclasY + (arrayPalabras.Length - 1) * separacionTeclas;
		posiY /= 2;
		transform.localPosition = new Vector3 (0, posiY + posicionInicial.y, 0);
	}
	
	public void ingresarLetras ()
	{
		string respuestaSinEspacios = string.Concat (arrayPalabras);
		int contador = 0;
		foreach (GameObject bloque in bloques) {
			// Letters fill the blocks in order, skipping the separators. The bound stops reading
			// past the end of the string.
			if (contador < respuestaSinEspacios.Length) {
				BloqueLetra tl = bloque.GetComponent<BloqueLetra> ();
				tl.setLetra (respuestaSinEspacios [contador].ToString ());
				contador++;
			}
		}
	}
}
