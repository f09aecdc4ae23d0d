/*
 * Drives a Google Play Games sign-in toggle sprite. A touch on this object plays its button
 * animation and then either signs out, storing aceptaLogueo as 0, or starts authentication. The
 * authentication callback updates GameManager.logueado, the header text and the sprite.
 * determinarAccion uses logueado and aceptaLogueo to choose between the login popup and the play
 * button animation.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class ControladorLogin : MonoBehaviour {

	public static ControladorLogin instancia = null;
	public Sprite spriteLogin;
	public Sprite spriteLogout;
	private bool clickAutorizado;
	private GameObject botonJugar;

	void Awake () {
		if(instancia == null)
		{
			instancia = this;
		}
		botonJugar = GameObject.Find("BotonJugar");
		// The default of 1 is written only when the key is absent, so a stored 0 persists across
		// launches.
		if(!PlayerPrefs.HasKey("aceptaLogueo"))
		{
			PlayerPrefs.SetInt("aceptaLogueo", 1);
		}
	}
	
	// Use this for initialization
	void Start () {
		determinarEstado();
		clickAutorizado = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount == 1 )
		{
			Touch touch = Input.GetTouch(0);
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			if (hit.collider)
			{
				if(touch.phase == TouchPhase.Began)
				{
					if(clickAutorizado && hit.collider.gameObject == gameObject)
					{
						StartCoroutine(cambiarEstadoLogin());
					}
				}
			}
		}
	}

	public void determinarEstado()
	{
		if(GameManager.logueado)
		{
			GetComponent<SpriteRenderer>().sprite = spriteLogout;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = spriteLogin;
		}
	}

	IEnumerator cambiarEstadoLogin()
	{
		// Blocks further touches while the button animation plays and the chosen action starts.
		clickAutorizado = false;
		animation.Play("boton");
		yield return new WaitForSeconds(animation["boton"].length);
		if(GameManager.logueado)
		{
			((PlayGamesPlatform) Social.Active).SignOut();
			GameManager.logueado = false;
			PlayerPrefs.SetInt("aceptaLogueo", 0);
			determinarEstado();
		}
		else
		{
			mostrarLogueo();
		}
		clickAutorizado = true;
	}

	public void determinarAccion()
	{
		if(!GameManager.logueado && PlayerPrefs.GetInt("aceptaLogueo") == 1)
		{
	 		ControladorPresentacion.instancia.mostrarPopupLogin();
		}
		else
		{
			botonJugar.animation.Play("botonJugar");
		}
	}

	public void mostrarLogueo(){
			if(!GameManager.logueado)
		{
			HeaderPrincipal.setTexto("Por favor espere");
			PlayGamesPlatform.Activate();
			Util.instancia.hideUnity();			
			Social.localUser.Authenticate((bool success) => {
				if (success) {
					HeaderPrincipal.setTexto("Perfecto!");
					GameManager.logueado = true;
					// resetearTexto clears the header message two seconds later.
					Invoke("resetearTexto", 2f);
					determinarEstado();
				} else {
					HeaderPrincipal.setTexto(string.Empty);
					// A failed sign-in stores aceptaLogueo as 0, so determinarAccion will not
					// offer the popup again.
					PlayerPrefs.SetInt("aceptaLogueo", 0);
					GameManager.logueado = false;
					Invoke("resetearTexto", 2f);
					determinarEstado();
				}
				// When the play button is fully transparent, its animation and this object's are
				// played once the attempt ends, whether it succeeded or not.
				if(botonJugar.GetComponent<SpriteRenderer>().color.a == 0)
				{
					botonJugar.animation.Play("botonJugar");
					animation.Play("botonJugar");
				}
				Util.instancia.showUnity();
			});
		}
	}

	private void resetearTexto(){
		HeaderPrincipal.setTexto(string.Empty);
	}
}
