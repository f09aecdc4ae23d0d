/*
 * Shows the text in GameManager.info as a panel placed at the current camera X, and destroys
 * itself when that text is empty. A single touch on a collider named Link opens GameManager.link.
 * cerrar plays the closing animation, clears both shared strings right away and destroys the panel
 * once the informacion clip has ended.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Informacion : MonoBehaviour {

	private GameObject _texto,
						_main;

	private bool _botonApretado;

	void Awake () {

		if(GameManager.info == string.Empty){

			print("vacio");
			Destroy(gameObject);

		}else{

			print(GameManager.info);

		}

		_texto = transform.FindChild("Canvas").FindChild("Text").gameObject;
		_main = transform.FindChild("Main").gameObject;

	}

	void Start () {

		transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL, 0 , 0);
		_texto.GetComponent<Text>().text = GameManager.info;

	}
	
	void Update () {

		if(Input.touchCount == 1 && !_botonApretado){

			Touch touch = Input.GetTouch(0);
			Vector3 touchPos = Camera.main.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y,0));
			RaycastHit2D rayHit = Physics2D.Raycast(touchPos, Vector3.zero);
			
			if(rayHit.collider && rayHit.collider.name == "Link"){

				_botonApretado = true;

				try{
					
					Application.OpenURL(GameManager.link);
					
				}catch (UnityException) {
					
				}
				// Re-enables the link after one second, so one long touch does not open the URL
				// repeatedly.
				Invoke("habilitarBoton", 1);
			}
		}	
	
	}

	private void habilitarBoton(){

		_botonApretado = false;
		
	}

	public IEnumerator cerrar(){

		animation.Play();
		GameManager.info = string.Empty;
		GameManager.link = string.Empty;
		yield return new WaitForSeconds(animation["informacion"].length);
		Destroy(gameObject);
		
	}
	
}
