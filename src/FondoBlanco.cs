/*
 * Stretches its sprite to fill the camera view at the current camera x, then after one second
 * plays the fondoBlanco animation and starts the presentation's animation. destruir calls the
 * presentation's inicio before removing the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FondoBlanco : MonoBehaviour {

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
				Invoke("mostrar",1);
		}
		
		private void ResizeSpriteToScreen () {
				// Resetting the scale makes the bounds the sprite's own size, e.g. an orthographic
				// size of 5 at 1920x1080 gives a 10 by 17.78 view, so a 2x2 sprite scales to 8.89
				// by 5.
				transform.localScale=new Vector3(1,1,1);

		        var width = renderer.bounds.size.x;
		        var height = renderer.bounds.size.y;
				
		        float heightInUnits = Camera.main.orthographicSize * 2;
		        float ancho = heightInUnits / Screen.height * Screen.width;
		        transform.localScale = new Vector3(ancho / width, heightInUnits / height, 1);
				
				transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL,0);
		}
		
		public void mostrar () {
				Util.instancia.animacion(this.gameObject,"fondoBlanco", 1);
				ControladorPresentacion.instancia.animar();
		}
		
		public void destruir() {
				ControladorPresentacion.instancia.inicio();
				Destroy(this.gameObject);
		}
		
}
