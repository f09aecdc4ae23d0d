/*
 * Keeps the header's score, question counter and countdown in step with GameManager's static
 * state. Update redraws the score only when GameManager.puntaje changes. While a question is being
 * played it counts contadorActual down every frame. When the count reaches zero it sets
 * tiempoRespuesta to 0 and notifies ControladorJuego. On the next frame it shows the time-up
 * notice once and stops counting until setPreguntaActual turns counting back on.
 */
using UnityEngine;
using System.Collections;

public class ControladorHeader : MonoBehaviour {
	public static ControladorHeader instancia;	
	/// <summary>
	/// Shared with ControladorJuego, which reloads it with each question's time limit.
	/// </summary>
	public static float contadorActual;

	public GameObject puntaje;
	public GameObject preguntasRealizadas;
	public GameObject contador;
	public GameObject avisoFinTiempo;

	private int puntajeActual;
	private GUIText textoPuntaje;
	private bool activo = true;

	void Awake() {
		if(instancia == null)
		{
			instancia = this;
		}
	}
	
	// Use this for initialization
	void Start () {
		puntajeActual = PlayerPrefs.GetInt("puntaje");
		textoPuntaje = puntaje.guiText;
		textoPuntaje.text = GameManager.puntaje.ToString() + " pts";
		contadorActual = GameManager.tiempoRespuesta;
	}

	public void setPreguntaActual()
	{
		preguntasRealizadas.guiText.text = (GameManager.pantallaSeleccionada+1) + "/" + GameManager.PANTALLAS_POR_NIVEL;
		activo = true;
	}

	// Update is called once per frame
	void Update () {
		if(GameManager.puntaje != puntajeActual)
		{
			textoPuntaje.text = GameManager.puntaje.ToString() + " pts";
			puntajeActual = GameManager.puntaje;
		}
		if(GameManager.jugando && activo)
		{
			if(GameManager.tiempoRespuesta > 0)
			{
				contadorActual -= Time.deltaTime;
				// Truncation plus the clamp turn 2.7 seconds left into "2", and a negative value
				// after a long frame into "0".
				int contadorInt = Mathf.Clamp((int)contadorActual, 0, GameManager.tiempoRespuesta);
				contador.guiText.text = contadorInt.ToString();
				if(contadorInt == 0)
				{
					GameManager.tiempoRespuesta = 0;
					ControladorJuego.instancia.tiempoCompleto();
				}
			}
			else
			{
				contador.guiText.text = string.Empty;
				Util.instancia.animacion(avisoFinTiempo, "finTiempo", 1);
				avisoFinTiempo.transform.GetChild(0).renderer.sortingOrder = 4;
				activo = false;
				StartCoroutine(retraerAvisoTiempo());
			}
		}
	}

	public void resetearContador()
	{
		contador.guiText.text = string.Empty;
	}

	IEnumerator retraerAvisoTiempo(){
		yield return new WaitForSeconds(2f);
		Util.instancia.animacion(avisoFinTiempo, "finTiempo", -1);
		yield return new WaitForSeconds(avisoFinTiempo.animation["finTiempo"].length);
	}
}
