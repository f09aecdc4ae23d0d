using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ErrorHandler : MonoBehaviour {
		
		public AudioClip sonidoGenerico;
		
		private bool botonApretado;
		
		private static Dictionary<string,int> fs;
		
		private string _mensaje = "Error!";
		
		private void Awake() {
				GameObject text = transform.FindChild("texto").gameObject;
				text.renderer.sortingLayerName = "SuperGUI";
				text.renderer.sortingOrder = 2;
		}
		
		public string Mensaje {
				get {
						return _mensaje;
				}
				set {
						_mensaje = value;
						GameObject text = transform.FindChild("texto").gameObject;
						text.GetComponent<TextMesh>().text = value;
						text.renderer.sortingLayerName = "SuperGUI";
						text.renderer.sortingOrder = 2;
				}
		}

		private void Start () {
				GameManager.popup = true;
				botonApretado = false;
		}
		
		private void Update () {
				#if UNITY_EDITOR
				if(Input.GetMouseButtonDown(0)) {
						
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);	
						RaycastHit2D hit = Physics2D.Raycast(ray.origin + new Vector3(0,0,0), ray.direction);
						if (hit.collider != null) {
								GameObject touchedObj = hit.collider.gameObject;
								if(!botonApretado) {
										switch(touchedObj.tag) {
										    case "CerrarError" :
												StartCoroutine(boton(touchedObj,"cerrarError"));
												break;
										}
								}
						}
				}
				#else
				if (Input.touchCount == 1) {
						Touch myTouch = Input.GetTouch(0);
						RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector3.zero);
						if (hit.collider != null) {
								GameObject touchedObj = hit.collider.gameObject;
								if(myTouch.phase == TouchPhase.Began) {
										if(!botonApretado) {
												switch(touchedObj.tag) {
												    case "CerrarError" :
														StartCoroutine(boton(touchedObj,"cerrarError"));
														break;
												}
										}
								}
								return;
						}
				}
				#endif
		}
		
		private IEnumerator boton(GameObject o, string funcion) {
				botonApretado = true;
				ReproducirSonido.sonido(sonidoGenerico, transform.position);
                o.animation["boton"].speed = (o.animation["boton"].speed)/ Time.timeScale;
				o.animation.Play("boton");
				yield return new WaitForSeconds(o.animation["boton"].length * Time.timeScale);
				if(funcion != null) {
						StartCoroutine(funcion);
				}
				botonApretado = false;
		}
		
		private IEnumerator cerrarError() {
				Util.instancia.animacion(this.gameObject, "popupError", -1);
				yield return new WaitForSeconds(animation["popupError"].length);
				ControladorPresentacion.instancia.inicializar();
				GameManager.popup = false;
				Destroy(this.gameObject);
		}
}
