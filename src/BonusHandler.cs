/*
 * Shows a bonus popup. Awake finds the cantidadBonus and cantidadPuntaje text children and lifts
 * them onto the SuperGUI sorting layer. Start plays a sound and fills in the multiplier and points
 * from ControladorBonus according to tipo. A coroutine then waits DURACION_BONUS, plays the bonus
 * clip backwards and destroys the popup.
 */
using UnityEngine;
using System.Collections;

public class BonusHandler : MonoBehaviour {

	public string tipo = "simple";
	
	public AudioClip sonidoBonusSimple;
	public AudioClip sonidoBonusMega;
	
	GameObject cantidadBonus;
	GameObject cantidadPuntaje;
	
	void Awake(){
		cantidadBonus = transform.FindChild("cantidadBonus").gameObject;
		cantidadPuntaje = transform.FindChild("cantidadPuntaje").gameObject;
		cambiarSortingLayer();

		
	}

	void Start () {
		
		setearBonus();
		StartCoroutine(autoDestruccion());
	}
	
	IEnumerator autoDestruccion(){
		yield return new WaitForSeconds(ControladorBonus.DURACION_BONUS);
		// Speed -1 starting at normalizedTime 1 plays the clip from its end back to its start, and
		// the next wait matches the clip's length.
		animation["bonus"].speed = -1;
		animation["bonus"].normalizedTime = 1;
		animation.Play("bonus");
		yield return new WaitForSeconds(animation["bonus"].length);
		Destroy(this.gameObject);
	}

	void setearBonus(){
		// Any tipo other than simple is treated as the mega bonus.
		if(tipo == "simple"){
			ReproducirSonido.sonido(sonidoBonusSimple,transform.position);
			cantidadBonus.GetComponent<TextMesh>().text = "X"+ControladorBonus.CANTIDAD_BONUS_SIMPLE;
			cantidadPuntaje.GetComponent<TextMesh>().text = "+"+ControladorBonus.puntajeBonusSimple;
		}
		else{
			ReproducirSonido.sonido(sonidoBonusMega,transform.position);
			cantidadBonus.GetComponent<TextMesh>().text = "X"+ControladorBonus.CANTIDAD_BONUS_MEGA;
			cantidadPuntaje.GetComponent<TextMesh>().text = "+"+ControladorBonus.puntajeBonusMega;
		}
	}
	
	void cambiarSortingLayer(){
		cantidadBonus.renderer.sortingLayerName = "SuperGUI";
		cantidadBonus.renderer.sortingOrder = 100;
		cantidadPuntaje.renderer.sortingLayerName = "SuperGUI";
		cantidadPuntaje.renderer.sortingOrder = 100;
	}
}
