/*
 * Gift popup. It sets GameManager.popup while shown and credits 300 coins in Start, as soon as it
 * appears. Tapping the collider named regalo closes the dim background, plays the closing
 * animation and then clears popup. It then starts the categories screen and destroys the gift.
 */
using UnityEngine;
using System.Collections;

public class Regalo : MonoBehaviour {

	private GameObject _fondoNegro;

	/// <summary>
	/// Added once per gift instance, in Start.
	/// </summary>
	private int _monedasXRegalo = 300;

	private bool _botonApretado;

	void Awake () {

		GameManager.popup = true;
		_botonApretado = false;
		transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL, transform.position.y, -2);
	}

	void Start () {

		Util.instancia.animacion(gameObject, "regalo", 2);
		_fondoNegro = (GameObject)Instantiate(Resources.Load("fondoNegro"));
		_fondoNegro.GetComponent<FondoNegro>().PosX = ControladorCamara.POSICION_ACTUAL;
		_fondoNegro.renderer.sortingLayerName = "SuperGUI";
		_fondoNegro.renderer.sortingOrder = 10;
		GameManager.monedas += _monedasXRegalo;
	
	}
	
	void Update () {

		if(Input.touchCount == 1){
			
			Touch touch = Input.GetTouch(0);
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
			RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
			
			if(rayHit.collider){
				
				GameObject o = rayHit.collider.gameObject;
				
				if(touch.phase == TouchPhase.Began && !_botonApretado){
					
					switch(o.name){
						
					case "regalo":
						
						StartCoroutine(boton()); 
						
						break;
					}
					
				}
			}
		}
	}

	private IEnumerator boton(){
		
		// Checked again here so the close sequence runs at most once per gift.
		if(!_botonApretado){

			_botonApretado = true;			
			
			if(_fondoNegro != null) _fondoNegro.GetComponent<FondoNegro>().cerrar();
			Util.instancia.animacion(gameObject, "regalo", -1);
			yield return new WaitForSeconds(animation["regalo"].length);
			GameManager.popup = false;
			StartCoroutine(ControladorCategorias.instancia.inicializar());
			Destroy(gameObject);
		}
		
	}
}
