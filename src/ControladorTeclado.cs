using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ControladorTeclado : MonoBehaviour {
	
		public static ControladorTeclado instancia;
		
		public GameObject[] teclas = new GameObject[GameManager.CANTIDAD_TECLAS_FILA * GameManager.CANTIDAD_FILAS_TECLADO];
		public static int numeroTecla;
		public AudioClip sonidoTecla;
		public static bool ingresando;
		
		private string[] vocales = {"a","e","i","o","u"};
		private float anchoCamara;
		private float separacionTeclas;
		private float margenes;
		private float sizeTeclasX;
		private float sizeTeclasY;
		private float escalaTeclas;
		
		private void Awake() {
				if(instancia == null) {
						instancia = this;
				}
				numeroTecla = 0;
		}
		
		public void inicializar() {
				ingresando = false;
            GameManager.letras = GameManager.respuestaCorrecta.Replace(" ",string.Empty).ToCharArray();
				reshuffle(GameManager.letras);
				
				determinarMedidas();            
				crearTeclas();
				ingresarLetras();
		}
		
		public void destruir() {
				if(teclas.Length > 0) {
						foreach (GameObject t in teclas) {
								Destroy(t);
						}
				}
				if(ControladorTablero.instancia.bloques.Length > 0) {
						foreach (GameObject o in ControladorTablero.instancia.bloques) {
								Destroy(o);
						}
				}
		}
		
		private void Update () {
				#if UNITY_EDITOR
				if(Input.GetMouseButtonUp(0)) {
						Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
						RaycastHit2D hit = Physics2D.Raycast(ray.origin + new Vector3(0,0,0), ray.direction);
						if ((hit.collider != null) && GameManager.clickHabilitado && !GameManager.popup) {
								GameObject touchedObj = hit.collider.gameObject;
								if(touchedObj.tag == "Tecla") {
										if (ControladorTablero.letrasIngresadas < ControladorTablero.instancia.bloques.Length) {
												if(GameManager.jugando) {
														StartCoroutine(apretarTecla(touchedObj));
												}
										}
								}
						}
				}
				#else
				if (Input.touchCount == 1) {
						Touch myTouch = Input.GetTouch(0);
						RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector3.zero);
						if ((hit.collider != null) && GameManager.clickHabilitado && !GameManager.popup) {
								GameObject touchedObj = hit.collider.gameObject;
								if(myTouch.phase == TouchPhase.Began) {
										if(touchedObj.tag == "Tecla") {
												if (ControladorTablero.letrasIngresadas < ControladorTablero.instancia.bloques.Length) {
														if(GameManager.jugando) {
																StartCoroutine(apretarTecla(touchedObj));
														}
												}
										}
								}
								return;
						}
				}
				#endif
				
		}
		
		public IEnumerator apretarTecla(GameObject tecla) {
		if(!ingresando) {
				ingresando = true;
				ReproducirSonido.sonido(sonidoTecla, transform.position);
				tecla.GetComponent<BoxCollider2D>().enabled = false;
				ControladorTablero.letrasIngresadas++;
				tecla.animation["tecla"].speed = 1f;
				tecla.animation["tecla"].normalizedTime = 0f;
				tecla.animation.Play("tecla");
				string letraTecla = tecla.transform.FindChild("Letra").GetComponent<TextMesh>().text;
				
				determinarSiguienteLetra();
				ControladorTablero.instancia.bloques[ControladorTablero.numeroLetra].GetComponent<BloqueLetra>().setLetraFalsa(letraTecla);
				ControladorTablero.instancia.bloques[ControladorTablero.numeroLetra].GetComponent<BloqueLetra>().setTeclaReferencia(tecla.GetComponent<TeclaHandler>().numeroTecla);
				ControladorTablero.instancia.bloques[ControladorTablero.numeroLetra].GetComponent<BoxCollider2D>().enabled = true;
				
				bool resultado;
				if(ControladorTablero.letrasIngresadas == ControladorTablero.instancia.bloques.Length) {
						resultado = chequearEstado();
						if(resultado){
								StartCoroutine(ControladorJuego.instancia.resultado(true));
						} else {
								ControladorTablero.instancia.respuestaIncorrecta();
						}
				} else {
						ingresando = false;
				}
				yield return new WaitForSeconds(tecla.animation["tecla"].length);
				tecla.SetActive(false);
		}
		}
		
		private bool chequearEstado() {
				bool correcto = true;
				foreach (GameObject o in ControladorTablero.instancia.bloques) {
						BloqueLetra b = o.GetComponent<BloqueLetra>();
						if(b.letra != b.letraFalsa) {
								correcto = false;
						}
				}
				return correcto;
		}
		
		private void determinarSiguienteLetra() {
				int i = 0;
				foreach (GameObject o in ControladorTablero.instancia.bloques) {
						if(o.GetComponent<BloqueLetra>().letraFalsa == string.Empty) {
								ControladorTablero.numeroLetra = i;
								break;
						}
						i++;
				}
		}
		
		private void determinarMedidas () {
				
				separacionTeclas = 0.05f;
				margenes = 0.2f;
				
				float heightInUnits = Camera.main.orthographicSize * 2;
				anchoCamara = heightInUnits / Screen.height * Screen.width;
				
				float escalaMaxima = anchoCamara - ((margenes * 2f) + separacionTeclas * (GameManager.CANTIDAD_TECLAS_FILA - 1));
				float d = escalaMaxima / GameManager.CANTIDAD_TECLAS_FILA;
				
				sizeTeclasX = d;
				
				GameObject o = Instantiate(Resources.Load("Tecla")) as GameObject;
				float x = o.renderer.bounds.size.x;
				float s = d * o.transform.localScale.x / x;
				o.transform.localScale = new Vector3(s,s,1);
				sizeTeclasY = o.renderer.bounds.size.y;
				escalaTeclas = s;
				Destroy(o);
				
		}
		
		private void crearTeclas() {
				
				float xInicial = -anchoCamara / 2f + margenes + sizeTeclasX / 2f;
				int c = 0;
				
				for(int y = 0; y < GameManager.CANTIDAD_FILAS_TECLADO; y++) {
						float yPosicion = 0;
						if(y > 0){
								yPosicion = - (sizeTeclasY * y + separacionTeclas * y);
						}
						for(int x = 0; x < GameManager.CANTIDAD_TECLAS_FILA; x++) {
								teclas[c] = Instantiate(Resources.Load("Tecla")) as GameObject;
								teclas[c].name = "Tecla_"+x;
								teclas[c].transform.parent = transform;
								teclas[c].transform.localScale = new Vector3(escalaTeclas,escalaTeclas, 1);
								
								teclas[c].GetComponent<TeclaHandler>().numeroTecla = c;
								
								float xPosicion = xInicial;
								if(x > 0) {
										xPosicion = xInicial + (sizeTeclasX + separacionTeclas) * x;
								}
								
								teclas[c].transform.localPosition = new Vector3(xPosicion, yPosicion,1);
								
								c++;
						}
				}
		}
		
		private void ingresarLetras () {
				int i = 0;
				foreach (GameObject tecla in teclas) {
						TextMesh letra = tecla.transform.FindChild("Letra").GetComponent<TextMesh>();
						if(i < GameManager.letras.Length) {
								letra.text = GameManager.letras[i].ToString();
								i++;
						}
						
						if(letra.text == string.Empty || letra.text == " ") {
								letra.text = randChar(vocales);
						}
				}
				desordenarTeclas();
		}
		
		private void desordenarTeclas() {
				int i = 0;
				foreach (GameObject tecla in teclas) {
						int ran = Random.Range(0,teclas.Length);
						if (ran != i ) {
								GameObject temp = teclas[ran];
								Vector3 pos = tecla.transform.position;
								Vector3 posTemp = temp.transform.position;
								tecla.transform.position = posTemp;
								temp.transform.position = pos;
						}
				}
		}
		
		private void reshuffle(char[] texts)
		{
				for(int i = 0; i < texts.Length; i++) {
						char t = texts[i];
						int r = Random.Range(i, texts.Length);
						texts[i] = texts[r];
						texts[r] = t;
				}
		}
		
		private string randChar(string[] t) {
				int i = Random.Range(0, t.Length);
				return t[i];
		}
	
}
