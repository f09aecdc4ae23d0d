/*
 * Shows the end panel as a popup and closes it when an object tagged BotonFinal is touched while
 * the camera is at the game position. Closing plays the button animation, plays the panel
 * animation in reverse, waits one second, then starts the category screen and clears
 * GameManager.popup.
 */
using UnityEngine;
using System.Collections;

public class ControladorFinal : MonoBehaviour {

	public static ControladorFinal instancia;
	/// <summary>
	/// Cleared by inicializar and set by cerrar, so touches during the closing animations cannot
	/// start a second close.
	/// </summary>
	private bool _botonApretado;

	void Awake () {
		if(instancia == null)
		{
			instancia = this;
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void inicializar()
	{
		GameManager.popup = true;
		Util.instancia.animacion(gameObject, "mostrarFinal", 2);
		_botonApretado = false;
	}
	// Update is called once per frame
	void Update () {
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO)
		{
			if(Input.touchCount == 1)
			{
				Touch touch = Input.GetTouch(0);
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
				if (hit.collider)
				{
					GameObject o = hit.collider.gameObject;
					if(touch.phase == TouchPhase.Began)
					{
						if(!_botonApretado && o.tag == "BotonFinal")
						{
							StartCoroutine(cerrar(o));
						}
					}
				}
			}
		}
	}

	IEnumerator cerrar(GameObject o)
	{
		_botonApretado = true;
		Util.instancia.animacion(o, "boton", 1);
		yield return new WaitForSeconds(o.animation["boton"].length);
		Util.instancia.animacion(gameObject, "mostrarFinal", -2);
		yield return new WaitForSeconds(1f);
		StartCoroutine(ControladorCategorias.instancia.inicializar());
		GameManager.popup = false;
	}
}
