/*
 * Slides the camera sideways between screens placed at the POSICION x values and records the
 * current one in POSICION_ACTUAL. cambiarCamara refuses further moves for 0.25 s after each move
 * and reports whether it moved.
 */
using UnityEngine;


public class ControladorCamara : MonoBehaviour
{

	public const int POSICION_APPS = -10;
	public const int POSICION_PRESENTACION = 0;
	public const int POSICION_NIVELES = 10;
	public const int POSICION_PANTALLAS = 20;
	public const int POSICION_JUEGO = 30;
	public static ControladorCamara instancia;
	public static int POSICION_ACTUAL;
	public static bool cambiar = true;
	
	
	void Awake ()
	{
		if (instancia == null) {
			instancia = this;
		}
		POSICION_ACTUAL = POSICION_PRESENTACION;
	}

	public bool cambiarCamara (GameObject o)
	{
		if (cambiar) {
			cambiar=false;
			transform.position = new Vector3 (o.transform.position.x, transform.position.y, transform.position.z);		
			// Example: a target at x 10 sets POSICION_ACTUAL to POSICION_NIVELES, since the screen
			// value is the target's x truncated to int.
			POSICION_ACTUAL = (int) o.transform.position.x;
			HeaderPrincipal.instancia.determinarNavegacion();
			Invoke("habilitarCambiar",0.25f);
			return true;
		}	
		return false;
	}
	
	void habilitarCambiar()
	{
		cambiar = true;
	}
}
