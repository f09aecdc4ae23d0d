/*
 * Sets up a level block that shows its index plus one and starts locked. It unlocks with a tick
 * when its PlayerPrefs key holds 1. Otherwise it unlocks highlighted, playing the background
 * animation, when it is the current level or the first one.
 */
using UnityEngine;

public class BloquePantalla : MonoBehaviour {
	
	public int numeroPantalla;
	public GameObject candado;
	public GameObject tic;
	public GameObject numero;
	public GameObject fondo;
	public bool habilitado;
	public Color[] colores = new Color[2];
	
	void Start(){
		inicializar();
	}
	
	public void inicializar(){
		numero.GetComponent<TextMesh>().text = (numeroPantalla+1).ToString();
		
		candado.renderer.sortingLayerName = "Default";
		candado.SetActive(true);
		habilitado = false;
		tic.SetActive(false);
		numero.GetComponent<TextMesh>().color = colores[0];
		// The key joins the current category and this block's index with an underscore, so index 3
		// gives the suffix _3.
		if(PlayerPrefs.GetInt(GameManager.categoriaActual+"_"+numeroPantalla)==1){
			candado.SetActive(false);
			habilitado = true;
			tic.SetActive(true);
		}
		else{
			
			tic.SetActive(false);
			habilitado = false;
			if (numeroPantalla == GameManager.pantallaActual || numeroPantalla == 0) {
				fondo.animation.Play();
				habilitado = true;
				tic.SetActive(false);
				candado.SetActive(false);
				numero.GetComponent<TextMesh>().color = colores[1];
			}
		}
	}
}
