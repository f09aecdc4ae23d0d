/*
 * Stretches its sprite to the camera view and, on Start, moves it to PosX and plays its default
 * animation. cerrar plays fondoNegro backward from its end and marks the reversal, which is the
 * only case where destruir removes the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FondoNegro : MonoBehaviour {

		private bool _reversa;
		private float _posX;
		
		public float PosX {
				get {
						return _posX;
				}
				set {
						_posX = value;
				}
		}
		
		// Use this for initialization
		private void Start () {
				ResizeSpriteToScreen();
				mostrar();
		
		}
		
		private void ResizeSpriteToScreen () {
				transform.localScale=new Vector3(1,1,1);

		        var width = renderer.bounds.size.x;
		        var height = renderer.bounds.size.y;
				
		        float heightInUnits = Camera.main.orthographicSize * 2;
		        float ancho = heightInUnits / Screen.height * Screen.width;
		        transform.localScale = new Vector3(ancho / width, heightInUnits / height, 1);
				
				transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL,0);
		}
		
		private void mostrar () {
				// Replaces the x set by ResizeSpriteToScreen with PosX, so PosX must be set before
				// Start runs; otherwise it stays 0.
				transform.position = new Vector3(PosX,0,0);
				animation.Play();
		}
		
		public void cerrar () {
				_reversa = true;
				animation["fondoNegro"].normalizedTime = 1;
				animation["fondoNegro"].speed = -1;
				animation.Play("fondoNegro");
		}
		
		public void destruir () {
				// Calls made before cerrar do nothing, so the object is kept during the forward
				// play.
				if(_reversa) {
						Destroy(this.gameObject);
				}
		}
		
}
