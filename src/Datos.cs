/*
 * Downloads the category list, the questions with their images and the app list from the web
 * server as coroutines, keeping each list once loaded so a later call skips the request and only
 * notifies its controller. Each download sets check and startTime and clears check only on
 * success. Update watches these: after the timeout, or once a coroutine sets error, it shows an
 * Error popup with msg, stops the coroutines and nulls all three lists so the next call downloads
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using mMiniJSON;

public class Datos : MonoBehaviour {
		
		public static Datos instancia = null;
		
		public IList categorias;
		public IList preguntas;
		public IList apps;
		
		[HideInInspector]
		public Texture2D[] imagenes;
		
		[HideInInspector]
		public Texture2D[] thumbsApps;
		
		public TextMesh textoEstadoCarga;
		
		/// <summary>
		/// Time.time when the current download started; Update compares it against timeout.
		/// </summary>
		private float startTime;
		private bool check;
		private bool error;
		private float timeout = 60.0f;
		private string msg = "Error al conectarse al servidor";
		
		private void Awake() {
				if(instancia == null) {
						instancia = this;
				}
		}
		
		private void Update() {
				if (check) {
						// With startTime at 10 the popup appears on the first frame after
						// Time.time passes 70, or at once if error is set.
						if (Time.time > startTime + timeout || error) {
								GameObject o = (GameObject)Instantiate(Resources.Load("Error"), new Vector3(ControladorCamara.POSICION_ACTUAL,-2,0), Quaternion.identity);
								o.GetComponent<ErrorHandler>().Mensaje = msg;
								check = false;
								error = false;
								// Stops any download still running on this component, so its final
								// trigger call never happens.
								StopAllCoroutines();
								categorias = null;
								preguntas = null;
								apps = null;
						}
				}
		}
		
		public IEnumerator getCategorias() {
				if(categorias == null) {
						
						textoEstadoCarga.text = "Cargando categorias...";
						GameManager.cargando = true;
						check = true;
						startTime = Time.time;
						string url = GameManager.urlWebServer + "request/categorias/" + GameManager.paquete;
						WWW www = new WWW(url);
						
						yield return www;
						
						// The server's literal text "false" counts as a failure, like a transport
						// error.
						if (!string.IsNullOrEmpty(www.error) || www.text == "false") {
								print(www.error);
								error = true;
								msg = "Error al conectarse al servidor";
						} else {
								IDictionary dic = (IDictionary)mMiniJSON.mJson.Deserialize(www.text);
								
								categorias = (IList)dic["categorias"];
								check = false;
						}
						GameManager.cargando = false;
						textoEstadoCarga.text = string.Empty;
				}
				
				// Runs even when categorias was already cached, with the error value left by this
				// or an earlier call.
				ControladorCategorias.instancia.trigger(error);
				
				yield return null;
		}
		
		public IEnumerator getPreguntas() {
				if(preguntas == null) {
						// Needs categorias loaded first, since its Count sizes this placeholder.
						// Because preguntas is no longer null, a second call during the download
						// skips the request and triggers at once.
						preguntas = new IList[categorias.Count];
						textoEstadoCarga.text = "Iniciando descarga...";
						GameManager.cargando = true;
						check = true;
						startTime = Time.time;
						string cat = GameManager.categoriaActual.ToString();
						WWWForm form = new WWWForm();
						form.AddField("cantidad", GameManager.PANTALLAS_POR_NIVEL);
						form.AddField("categoria", cat);
						
						WWW w = new WWW(GameManager.urlWebServer +  "request/preguntas/" + GameManager.paquete,form);
						print(GameManager.urlWebServer + "request/preguntas/" + GameManager.paquete);
						yield return w;
						
						if (!string.IsNullOrEmpty(w.error)) {
								print(w.text);
								error = true;
								// Only waits one frame; execution then falls through to clear
								// cargando and call trigger with error set.
								yield return null;
						} else {
								IDictionary dic = (IDictionary)mMiniJSON.mJson.Deserialize(w.text);
								
								preguntas = (IList)dic["preguntas"];
								int c = 0;
								// One slot per question, filled in the same order, so imagenes[c]
								// belongs to preguntas[c]. Questions with an empty img get null.
								imagenes = new Texture2D[preguntas.Count];
								
								foreach (IDictionary pregunta in preguntas) {
										// The total shown is PANTALLAS_POR_NIVEL, not the list
										// size, e.g. "cargando imagen 3 de 9".
										textoEstadoCarga.text = "cargando imagen " + (c+1) + " de " + GameManager.PANTALLAS_POR_NIVEL;
										string archivo = pregunta["img"].ToString();
										if(archivo  != string.Empty) {
												string url = GameManager.urlWebServer + "img/" + GameManager.carpeta + "/" + archivo;
												
												WWW www = new WWW(url );
												
												yield return www;
												
												if (!string.IsNullOrEmpty(www.error) || www.text == "false") {
														print ("Error obteniendo la imagen solicitada");
														msg = "Se ha producido un error!";
														error = true;
														// Later slots stay null; with check still set,
														// Update shows msg on its next frame and discards
														// the questions.
														break;
												} else {
														Texture2D t = www.texture;
														imagenes[c] = t;
												}
										} else {
												imagenes[c] = null;
												
										}
										c++;
								}
								
								if(!error) {
										check = false;
								}
								textoEstadoCarga.text = string.Empty;
						}
						
						GameManager.cargando = false;
				}
				
				ControladorPantallas.instancia.trigger(error);
				
				yield return null;
		}
		
		public IEnumerator getApps() {
				if(apps == null) {
						
						// Spinner shown at the apps screen position; it is destroyed after the
						// request on both success and failure.
						GameObject cargando = (GameObject) Instantiate(Resources.Load("CargandoGrande"), new Vector3(ControladorCamara.POSICION_APPS,1), Quaternion.identity);
						GameManager.cargando = true;
						check = true;
						startTime = Time.time;
						string url = GameManager.urlWebServer + "request/apps";
						WWW www = new WWW(url);
						
						yield return www;
						
						if (!string.IsNullOrEmpty(www.error) || www.text == "false" ) {
								print ("Error obteniendo apps");
								error = true;
						} else {
								IDictionary dic = (IDictionary)mMiniJSON.mJson.Deserialize(www.text);
								
								apps = (IList)dic["apps"];
								
								thumbsApps = new Texture2D[apps.Count];
								int i=0;
								foreach (IDictionary app in apps) {
										string archivo = app["img"].ToString();
										if(archivo  != string.Empty) {
												string u = GameManager.urlWebServer + "img/apps/" + archivo;
												
												www = new WWW(u);
												
												yield return www;
												
												// A failed thumbnail stops the loop, as in
												// getPreguntas; check stays set below, so Update
												// shows the popup on its next frame.
												if (!string.IsNullOrEmpty(www.error) || www.text == "false") {
														print ("Error obteniendo la imagen solicitada");
														error = true;
														break;
												} else {
														Texture2D t = www.texture;
														thumbsApps[i] = t;
												}
										} else {
												thumbsApps[i] = null;
											 
										}
										i++;
								}
									
								if(!error) {
										check = false;
								}
						}
						Destroy(cargando);
						GameManager.cargando = false;
				}
				
				// Unlike the other two, it passes no error flag.
				ControladorApps.instancia.trigger();
				
				yield return null;
		}
}
