/*
 * Builds and drives a 3 by 3 grid of screen tiles. The first inicializar measures the camera,
 * scales a Pantalla prefab so three tiles plus margins fill the camera width, and instantiates
 * nine copies numbered 0 to 8; later calls only refresh each tile through recalcular. A touch on
 * an enabled tile stores its number as GameManager.pantallaSeleccionada and starts
 * ControladorJuego.inicializar through Util's button helper. Escape goes back to the categories.
 */
using UnityEngine;

public class ControladorPantallas : MonoBehaviour {
	public static ControladorPantallas instancia;
	private GameObject bloque;
	private float anchoBloques;
	private float anchoCamara;
	private float altoCamara;
	private bool botonApretado;
	private bool creado;
	private static int filas = 3;
	private static int columnas = 3;
	private float separacionBloques = .05f;
	private float margenes = .1f;
	/// <summary>
	/// Sized when the instance is created from the static filas and columnas.
	/// </summary>
	private GameObject[] bloques = new GameObject[filas * columnas];

	void Awake() {
		if(instancia == null)
		{
			instancia = this;
		}
	}

	public void inicializar(){
		if(ControladorCamara.instancia.cambiarCamara(gameObject))
		{
			if(!creado)
			{
				determinarMedidas();
				crear();
			}
			else
			{
				recalcular();
			}
			Util.instancia.animacion(ControladorJuego.instancia.gameObject, "mostrarGUIJuego", -10);
			Util.instancia.animacion(ControladorJuego.instancia.cartelAccion, "cartelAccionAparecer", -10);
		}
	}

	public void trigger(bool error){
		ControladorCategorias.instancia.ocultarCargando();
		if(!error)
		{
			inicializar();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PANTALLAS)
		{
			if( (Input.GetKeyDown(KeyCode.Escape)) && ControladorCamara.cambiar)
			{
				StartCoroutine(ControladorCategorias.instancia.inicializar());
			}
			if(Input.touchCount == 1 )
			{
				Touch touch = Input.GetTouch(0);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
				if (hit.collider)
				{
					GameObject o = hit.collider.gameObject;
					if(touch.phase == TouchPhase.Began)
					{
						if(!botonApretado && o.tag == "BloquePantalla")
						{
							BloquePantalla bloque = o.transform.parent.GetComponent<BloquePantalla>();
							if(bloque.habilitado)
							{
								GameManager.pantallaSeleccionada = bloque.numeroPantalla;
								GameManager.determinarIntersticial();
								StartCoroutine( Util.instancia.button( o, ControladorJuego.instancia.inicializar() ));
							}
						}
					}
				}
			}
		}
	}

	private void determinarMedidas(){
		bloque = (GameObject) Instantiate(Resources.Load("Pantalla"));
		
		//primero se calcula el tamaño de la camara
		altoCamara = Camera.main.orthographicSize * 2;
		// World width is world height times the screen aspect. An orthographic size of 5 on a 1080
		// by 1920 screen gives a height of 10 and a width of 5.625.
		anchoCamara = (altoCamara / Screen.height) * Screen.width;
		//ahora se calcula el tamaño del bloque
		float restaMargenes = anchoCamara - ((margenes * 2) + (separacionBloques * (columnas -1)));
		anchoBloques = restaMargenes / columnas;
		//ahora se calcula el nuevo tamaño del prefab
		GameObject fondoBloque = bloque.transform.FindChild("Fondo").gameObject;
		float scalex = fondoBloque.transform.localScale.x;
		// Scales the whole prefab by one factor on x and y so that its Fondo child's rendered
		// width matches anchoBloques.
		float scalenew = (anchoBloques * scalex) / fondoBloque.renderer.bounds.size.x;
		bloque.transform.localScale = new Vector3(scalenew, scalenew, 1);
	}

	private void crear(){
		float posXPrimeraCasilla = - (anchoCamara/2) + margenes + (anchoBloques/2);
		float posYPrimeraCasilla = 3;
		int contador = 0;
		for(int x = 0; x < filas; x++)
		{
			for(int y = 0; y < columnas; y++)
			{
				// The loop variable x counts rows and y counts columns. Rows step down from y = 3
				// by tile width plus gap, so the tile at row x and column y is numbered x * 3 + y.
				float posX = y == 0 ? posXPrimeraCasilla : posXPrimeraCasilla + (anchoBloques + separacionBloques) * y;
				float posY = x == 0 ? posYPrimeraCasilla : posYPrimeraCasilla + ((anchoBloques + separacionBloques) * -(x));
				Vector3 posicionCasilla = new Vector3(posX, posY, 0);
				bloques[contador] = (GameObject) Instantiate(bloque);
				bloques[contador].GetComponent<BloquePantalla>().numeroPantalla = contador;
				bloques[contador].transform.parent = transform;
				bloques[contador].transform.localPosition = posicionCasilla;
				bloques[contador].name = contador.ToString();
				contador++;
			}
		}
		creado = true;
		// The measured template is used only for copying and is destroyed once the grid exists.
		Destroy(bloque);
	}

	public void recalcular(){
		if(bloques != null)
		{
			foreach(GameObject b in bloques)
			{
				b.GetComponent<BloquePantalla>().inicializar();
			}
		}
	}
}
