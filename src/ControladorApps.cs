/*
 * Runs the scrolling list of other apps. inicializar moves the camera here, adds a dark backdrop
 * and starts Datos.getApps. trigger then builds one BloqueApp per entry in Datos.instancia.apps
 * and thumbsApps, stacked downward from referenciaTop. While the camera sits at POSICION_APPS,
 * Update sends Escape back to the presentation, opens a tapped block's URL, clamps vertical
 * dragging between bottomY and topY, and lets momentum decay after release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControladorApps : MonoBehaviour {
	
	public GameObject referenciaTop;
	public GameObject referenciaBottom;
	
	float topY;
	float bottomY;
	float posicionPrimerTouch;
	float ultimoToque;
	float posicionContenedorApps;
	float velocidadBloqueApps;
	float ultimaPosicion;
	
	GameObject fondoNegro;
	
	GameObject[] bloques;
	
	IList apps;
	Texture2D[] thumbs;
	
	/// <summary>
	/// The first Awake sets this; later instances leave the first reference in place.
	/// </summary>
	public static ControladorApps instancia = null;
	
	void Awake () {
		if(instancia == null){
			instancia = this;
		}	
	}
	
	public IEnumerator inicializar () {
		// The backdrop and the data request happen only when cambiarCamara returns true.
		if(ControladorCamara.instancia.cambiarCamara(gameObject)){
			fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
			fondoNegro.GetComponent<FondoNegro>().PosX = gameObject.transform.position.x;
			StartCoroutine(Datos.instancia.getApps());
		}
		yield return null;
	}
	
	public void trigger(){
		StartCoroutine(imprimir());
	}
	
	public void salir(){
		ControladorPresentacion.instancia.inicializar();
		fondoNegro.GetComponent<FondoNegro>().cerrar();
	}
	
	void Update () {
		if(ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_APPS){
			if(Input.GetKeyDown(KeyCode.Escape) && ControladorCamara.cambiar){
				salir();
			}
			float posicion = 0;
			float distancia = 0;
			
			if(Input.touchCount == 1){
			
				Touch toque = Input.GetTouch(0);
				if(toque.phase == TouchPhase.Began){
					
					RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(toque.position),Vector2.zero);
					if(hit.collider){
						if(hit.collider.tag == "BloqueApp"){
							StartCoroutine(boton(hit.collider.gameObject));
						}
					}
					
					// The drag origin and the container's position are stored at touch start, so
					// each Moved frame offsets from them instead of adding up small steps.
					posicionPrimerTouch = Camera.main.ScreenToWorldPoint(toque.position).y;
					posicionContenedorApps = transform.position.y;
				}
				else if(toque.phase == TouchPhase.Moved){
					
					float posicionYTouch = Camera.main.ScreenToWorldPoint(toque.position).y;
						
					distancia = posicionYTouch - posicionPrimerTouch;
					
					if(transform.position.y >= bottomY){
						if(transform.position.y <= topY){
							posicion = Mathf.Clamp(posicionContenedorApps + distancia,bottomY,topY);
							transform.position = new Vector3(transform.position.x,posicion ,transform.position.z);
							// Velocity is the previous y minus the current y, so an upward drag
							// gives a negative value that keeps moving the list up when it is
							// later subtracted.
							velocidadBloqueApps = ultimaPosicion - transform.position.y;
						}
					}
				}
			}
			else if(velocidadBloqueApps!=0){
				
				// Momentum is capped at 0.6 world units per frame and decays by 0.4 per second
				// toward zero without crossing it, so 0.6 comes to rest after 1.5 s.
				velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps,-0.6f,0.6f);
				
				if(velocidadBloqueApps > 0){
							velocidadBloqueApps -= 0.4f*Time.deltaTime;
							velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps,0,100);
				}
				else if(velocidadBloqueApps < 0){
							velocidadBloqueApps += 0.4f*Time.deltaTime;
							velocidadBloqueApps = Mathf.Clamp(velocidadBloqueApps,-100,0);
				}
				
				if(transform.position.y >= bottomY){
						if(transform.position.y <= topY){
						posicion = Mathf.Clamp(transform.position.y - velocidadBloqueApps,bottomY,topY);
						transform.position = new Vector3(transform.position.x,posicion ,transform.position.z);
						}
				}
			}
			// Recorded every frame on this screen, so the velocity is always a one-frame change.
			ultimaPosicion = transform.position.y;
		}
		
	}
	
	IEnumerator imprimir(){
		// Blocks are built once; later triggers do nothing.
		if (bloques == null){
			apps = Datos.instancia.apps;
			thumbs = Datos.instancia.thumbsApps;
			
			// A throwaway instance supplies the background bounds, whose height becomes the
			// spacing between rows.
			GameObject referencia = Instantiate(Resources.Load("BloqueApp")) as GameObject;
			GameObject fondo = referencia.transform.FindChild("Container").FindChild("fondo").gameObject;
			Destroy(referencia);
			
			Bounds bounds = fondo.GetComponent<SpriteRenderer>().bounds;
			Vector3 medidas = bounds.size;
			
			float top = referenciaTop.transform.position.y;
			float bottom = referenciaBottom.transform.position.y;
			
			float dif = top - bottom;
			
			bloques = new GameObject[Datos.instancia.apps.Count];
			
			int i = 0;
			foreach (IDictionary app in apps){
				bloques[i] = Instantiate(Resources.Load("BloqueApp")) as GameObject;
				bloques[i].AddComponent<BloqueApp>();
				bloques[i].GetComponent<BloqueApp>().url = app["url"].ToString();
				bloques[i].transform.parent = transform.FindChild("ContenedorBloquesApps");
				
				float posicionX = ControladorCamara.POSICION_APPS ;
				// Row i sits i block heights below referenciaTop: with a height of 1.5, row 2
				// lands 3 units below the top.
				float posicionY = referenciaTop.transform.position.y - (medidas.y *(i));
				Vector3 nuevaPosicion = new Vector3(posicionX ,posicionY ,bloques[i].transform.position.z);
				bloques[i].transform.position = nuevaPosicion;
				
				bloques[i].transform.FindChild("Container").FindChild("nombreApp").GetComponent<TextMesh>().text = app["nombre"].ToString();
				bloques[i].transform.FindChild("Container").FindChild("comentarioApp").GetComponent<TextMesh>().text = app["comentario"].ToString();
				
				GameObject img = bloques[i].transform.FindChild("Container").FindChild("imagen").gameObject;
				
				// thumbs is indexed in step with apps, and a null thumbnail leaves the image's
				// sprite unchanged.
				if (thumbs[i] != null){
					Texture2D t = thumbs[i];
					Sprite sp = Sprite.Create(t,new Rect(0,0,t.width,t.height),Vector3.zero,100f);
					img.GetComponent<SpriteRenderer>().sprite = sp;
				}
				
				// On the last row, topY becomes the span from the first row to the last. After the
				// loop the visible height is subtracted, so the container can scroll up only far
				// enough to bring the last row into view.
				if(i == apps.Count-1){
					topY = medidas.y *i ;
				}
				// Waiting half the block animation between rows makes the rows appear one after
				// another.
				yield return new WaitForSeconds(bloques[i].animation["bloqueApp"].length/2);
				i++;
			}
			topY -= dif;
		}
		yield return null;
	}
	
	IEnumerator boton(GameObject o){
		o.animation.Play("boton");
		// The URL opens after the press animation ends, and it is read from the BloqueApp
		// component two levels above the hit collider.
		yield return new WaitForSeconds(o.animation["boton"].length);
		try{
			string url = o.transform.parent.parent.gameObject.GetComponent<BloqueApp>().url;
			Application.OpenURL(url);
		}
		catch(UnityException e){
		}
	}
}
