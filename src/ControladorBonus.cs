/*
 * Awards score bonuses from a shared static streak counter. Update compares contador against 5 and
 * 10 and fires each bonus once, until resetearBonus clears both flags and the counter. Each bonus
 * adds the category's per-question score multiplied by its threshold, then spawns a bonus prefab
 * at posicionBonus.
 */
using UnityEngine;

public class ControladorBonus : MonoBehaviour
{
	public static ControladorBonus instancia;
	public Vector3 posicionBonus;
	public const int CANTIDAD_BONUS_SIMPLE = 5;
	public const int CANTIDAD_BONUS_MEGA = 10;
	public const int DURACION_BONUS = 3;
	public static int contador;
	public static int puntajeBonusSimple;
	public static int puntajeBonusMega;
	private bool bonusSimple;
	private bool bonusMega;
	private BonusHandler bh;

	void Awake ()
	{
		if (instancia == null) {
			instancia = this;	
		}
	}

	void Start ()
	{
		resetearBonus ();
	}
	
	void Update ()
	{
		if (GameManager.pantallaActual < GameManager.PANTALLAS_POR_NIVEL) {
			if (contador == CANTIDAD_BONUS_SIMPLE && !bonusSimple) {
				bonusSimple = true;
				mostrarBonus ();
			} else if (contador == CANTIDAD_BONUS_MEGA && !bonusMega) {
				bonusMega = true;
				mostrarBonusMega ();
			}
		}
	}
	
	public void resetearBonus ()
	{
		bonusSimple = false;
		bonusMega = false;
		contador = 0;
	}
	
	void mostrarBonus ()
	{
		if (ControladorJuego.instancia.adicionaPuntaje) {
			setPuntajes ();
			GameManager.puntaje += puntajeBonusSimple;
			Instantiate (Resources.Load ("Bonus"), posicionBonus, Quaternion.identity);
		}		
	}

	void mostrarBonusMega ()
	{
		if (ControladorJuego.instancia.adicionaPuntaje) {
			setPuntajes ();
			GameManager.puntaje += puntajeBonusMega;
			Instantiate (Resources.Load ("BonusMega"), posicionBonus, Quaternion.identity);
		}	
	}

	void setPuntajes ()
	{
		// Example: with puntajePregunta "20", the simple bonus is 20 × 5 = 100 and the mega bonus
		// 20 × 10 = 200; a non-numeric string makes int.Parse throw.
		puntajeBonusSimple = (int.Parse (GameManager.puntajePregunta) * CANTIDAD_BONUS_SIMPLE);
		puntajeBonusMega = (int.Parse (GameManager.puntajePregunta) * CANTIDAD_BONUS_MEGA);
	}
}
