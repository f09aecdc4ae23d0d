/*
 * Shared scene helpers. Awake caches the camera's visible world size, which the resize methods use
 * to scale renderers to whole or partial screen sizes. The class also plays animations forward or
 * backward, gives button press feedback before starting a routine, and pauses or resumes through
 * the time scale.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using System.Collections;

public class Util : MonoBehaviour {
	
	private static float worldScreenHeight;
	private static float worldScreenWidth;
	
	public static Util instancia = null;
	
	void Awake(){
		if(instancia == null){
			instancia = this;
		}
		
		// With orthographicSize 5 on a 1920×1080 screen, the height is 10 units and the width is
		// 10 / 1080 × 1920 ≈ 17.78.
		worldScreenHeight = Camera.main.orthographicSize * 2;
		worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
	}

	public void hideUnity(){
	    // A zero time scale also stalls WaitForSeconds, so button coroutines wait until showUnity
	    // runs.
	    Time.timeScale=0;   
	}
	
	public void showUnity(){
	    Time.timeScale=1;   
	}
	
	public void crearFondo(GameObject padre){
		GameObject fondo = (GameObject) Instantiate(Resources.Load("Fondo"), new Vector3(padre.transform.position.x, 0,0), Quaternion.identity); 
		// Scaling before parenting means the local scale still equals the world scale.
		resizeToCameraSize(fondo);
		fondo.transform.parent = padre.transform;
	}
	
	public void resizeToCameraSize(GameObject m){
		// The new scale is target size over current bounds, times current scale; bounds of 2 at
		// scale 1 against a 10-unit screen give scale 5, and the bounds must be nonzero.
		float alto = (worldScreenHeight*m.transform.localScale.y)/m.renderer.bounds.size.y;
		float ancho = (worldScreenWidth*m.transform.localScale.x)/m.renderer.bounds.size.x;
		m.transform.localScale = new Vector3(ancho, alto, 1);
	}
	
	public void resize(GameObject m, float alto, float ancho){
		float tamanioAlto= (alto*m.transform.localScale.y)/m.renderer.bounds.size.y;
		float tamanioAncho = (ancho*m.transform.localScale.x)/m.renderer.bounds.size.x;		
		m.transform.localScale = new Vector3(tamanioAncho, tamanioAlto, 1);
	}
	
	public void resizePorcentaje(GameObject m, int porcentajeAncho){
		float porcentaje = (float)porcentajeAncho / 100;
		// A porcentajeAncho of 50 makes the width half the screen, and the height stays the same.
		float ancho = (worldScreenWidth * m.transform.localScale.x )/m.renderer.bounds.size.x * porcentaje;
		m.transform.localScale = new Vector3(ancho, m.transform.localScale.y, 1);
	}
	
	public void resizePorcentaje(GameObject m, int porcentajeAncho, int porcentajeAlto){
		float porcentajeX = (float)porcentajeAncho / 100;
		float porcentajeY = (float)porcentajeAlto / 100;
		float ancho = (worldScreenWidth  * m.transform.localScale.x )/m.renderer.bounds.size.x * porcentajeX;
		float alto = (worldScreenHeight * m.transform.localScale.y )/m.renderer.bounds.size.y * porcentajeY;
		m.transform.localScale = new Vector3(ancho, alto, 1);
	}
	
	public void resizeBySize(GameObject objeto, float medidaX){
        // Y scales by the same ratio as X; bounds of 4 at scale 1 with medidaX 2 give newX 0.5,
        // which is 50 percent, so Y halves.
        Vector3 localScale = objeto.transform.localScale;
        //Obtiene la medida en X para asignar x
        float newX = medidaX * objeto.transform.localScale.x / objeto.renderer.bounds.size.x;
        //Determina el porcentaje ocupado
        float porcentaje = newX*100 / localScale.x;
        //Calcula la medida en Y respecto al porcentaje calculado
        float newY = localScale.y * (porcentaje / 100);            
        //Establece el tamaño de Objeto
        objeto.transform.localScale = new Vector3(newX,newY, 1);
	}
	
	public void animacion(GameObject go, string animation, int speed){
		if(go.GetComponent<Animation>()!=null && go.animation[animation] != null){
			go.animation[animation].speed = speed;
			// A positive speed starts at the beginning. Any other speed starts at the end, so -1
			// plays backwards.
			go.animation[animation].normalizedTime = speed >=1 ? 0 : 1;
			go.animation.Play(animation);
		}
	}
	
	public void animacion(GameObject go, string animation, float speed){
		if(go.GetComponent<Animation>()!=null && go.animation[animation] != null){
			go.animation[animation].speed = speed;
			// Unlike the int overload's check, a speed of exactly zero here starts at the end, as
			// negative speeds do.
			go.animation[animation].normalizedTime = speed >0 ? 0 : 1;
			go.animation.Play(animation);
		}
	}
	
	public IEnumerator button(GameObject o, IEnumerator routine){
		// Clicks stay off during the press animation, which waits twice its length; the routine is
		// started but not awaited, so clicks come back once it first yields.
		GameManager.clickHabilitado = false;
		ReproducirSonido.sonido(Sounds.instancia.sonidoGenerico,transform.position);
		if(o.GetComponent<Animation>()){
			o.animation.Play("boton");
			yield return new WaitForSeconds(o.animation["boton"].length*2);
		}
		if(routine != null){
			StartCoroutine(routine);
		}
		GameManager.clickHabilitado = true;
	}
}
