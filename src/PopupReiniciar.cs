/*
 * Confirmation popup for restarting. It sets GameManager.popup2 on creation and animates in at the
 * camera's X, slightly below centre. It adds a dimming background on SuperGUI with its text meshes
 * drawn above it. Input is handled only while the camera is at the game position. A
 * Reiniciar-tagged tap wipes every PlayerPrefs key and reloads the current scene; Escape or a
 * PopupSalir tap just closes it.
 */
using UnityEngine;
using System.Collections;

public class PopupReiniciar : MonoBehaviour {

	private GameObject _fondoNegro;

	public TextMesh[] textos = new TextMesh[3];

	private bool _botonApretado;

	void Awake () {

		GameManager.popup2 = true;
		_botonApretado = false;
		
		transform.localScale = Vector3.zero;

	}

	void Start () {

		Util.instancia.animacion(gameObject, "popupReiniciar", 2);
		transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL, -1.3f , -3);

		_fondoNegro = (GameObject)Instantiate(Resources.Load("fondoNegro"));
		_fondoNegro.GetComponent<FondoNegro>().PosX = ControladorCamara.POSICION_ACTUAL;
		_fondoNegro.renderer.sortingLayerName = "SuperGUI";
		_fondoNegro.renderer.sortingOrder = 10;

		// Order 20 draws the texts above the background, which uses order 10.
		foreach(TextMesh t in textos){
			
			t.renderer.sortingLayerName = "SuperGUI";
			t.renderer.sortingOrder = 20;
			
		}
	
	}
	
	void Update () {
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_JUEGO){
			
			if(Input.GetKeyDown(KeyCode.Escape) && !_botonApretado){ 
				
				StartCoroutine(cerrar(false));
				
			}
			
			if(Input.touchCount == 1 && GameManager.popup2){
				
				Touch touch = Input.GetTouch(0);
				Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
				RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
				
				if(rayHit.collider){
					
					GameObject o = rayHit.collider.gameObject;
					
					if(touch.phase == TouchPhase.Began && !_botonApretado){
						
						if(o.tag == "PopupSalir"){
							
							StartCoroutine(cerrar(false)); 		// Reiniciar ||Salir									
							
							
						}else if(o.tag == "Reiniciar"){
							
							StartCoroutine(cerrar(true)); 		// Reiniciar ||Salir					
							
						}
					}
				}
			}
		}
	}
	
	private IEnumerator cerrar(bool reiniciar){
		
		_botonApretado = true;

		Util.instancia.animacion(gameObject, "popupReiniciar", -2);

		yield return new WaitForSeconds(animation["popupReiniciar"].length);

		// The background closes only after the popup's own closing animation has finished.
		_fondoNegro.GetComponent<FondoNegro>().cerrar();
		GameManager.popup2 = false;
		
		if(reiniciar){
			
			// Static flags persist across a scene reload, so popup is cleared by hand here. The
			// reload itself removes this popup, which is why only the other branch calls Destroy.
			PlayerPrefs.DeleteAll();
			GameManager.popup = false;
			Application.LoadLevel(Application.loadedLevel);
			
		}else{
			
			Destroy(gameObject);
			
		}
		
		
	}
}
