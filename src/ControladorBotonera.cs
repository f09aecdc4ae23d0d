/*
 * Keeps the music, sound and vibration settings in PlayerPrefs and mirrors them into GameManager
 * and the toggle sprites. OnEnable writes a default of 1 for each missing key, then sets every
 * sprite from the stored value. Update reacts only on the presentation screen with no popup open.
 * A tap on one of the three buttons plays a press effect and flips the matching key between 0 and
 * 1.
 */
using UnityEngine;
using System.Collections;

public class ControladorBotonera : MonoBehaviour
{
	
	public Sprite botonMusicaOn;
	public Sprite botonMusicaOff;
	public Sprite botonSonidosOn;
	public Sprite botonSonidosOff;
	public Sprite botonVibracionOn;
	public Sprite botonVibracionOff;
	public GameObject bm;
	public GameObject bs;
	public GameObject bv;
	private bool activo;

	/// <summary>
	/// Runs each time the object is enabled, so the sprites are re-synced with PlayerPrefs whenever
	/// the menu reappears.
	/// </summary>
	void OnEnable ()
	{
		activo = true;
		if (!PlayerPrefs.HasKey("musica"))
		{
			PlayerPrefs.SetInt("musica",1);
			GameManager.musica = 1;
		}
		
		if (!PlayerPrefs.HasKey("sonidos"))
		{
			PlayerPrefs.SetInt("sonidos",1);
			GameManager.sonidos = 1;
		}

		if (!PlayerPrefs.HasKey("vibracion"))
		{
			PlayerPrefs.SetInt("vibracion",1);
			GameManager.vibracion = 1;
		}
		
		// Any stored value other than 0 shows the On sprite.
		if (PlayerPrefs.GetInt("sonidos") == 0)
		{
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
		}
			else
		{
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
		}
		
		if (PlayerPrefs.GetInt("musica") == 0)
		{
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
		}
		else
		{
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
		}

		if (PlayerPrefs.GetInt("vibracion") == 0)
		{
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
		}
		else
		{
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
		}

		GameManager.sonidos = PlayerPrefs.GetInt ("sonidos");
		GameManager.musica = PlayerPrefs.GetInt ("musica");
		GameManager.vibracion = PlayerPrefs.GetInt ("vibracion");
	}

	void Update ()
	{
		// This unbraced if guards the whole touch block below it, so taps are ignored at every
		// other camera position.
		if (ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_PRESENTACION)
		if (Input.touchCount == 1 && !GameManager.popup && !GameManager.popup2) {
			Touch touch = Input.GetTouch (0);
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touch.position), Vector2.zero);
			if (hit2D.collider) {
				GameObject Boton = hit2D.collider.gameObject;
				if (touch.phase == TouchPhase.Began) {
					// The switch matches GameObject names, and the setters change only the sprite,
					// so each toggle keeps its On name even while it shows the Off sprite.
					if (activo)
					switch (Boton.name) {
					case "botonMusicaOn":
						StartCoroutine (boton (Boton));
						setearMusica (Boton);
						break;
					case "botonSonidosOn":
						StartCoroutine (boton (Boton));
						setearSonido (Boton);
						break;
					case "botonVibracionOn":
						StartCoroutine (boton (Boton));
						setearVibracion (Boton);
						break;
					default:
						break;
					}
				}
			}
		}
	}
	
	IEnumerator boton (GameObject b)
	{
		ReproducirSonido.sonido (Sounds.instancia.sonidoGenerico, transform.position);
		// The scale pulse runs only at normal time scale; at scale 0 the scaled WaitForSeconds
		// would not finish and the button would stay enlarged. Otherwise the button grows by 1.2
		// for 0.1 s and then returns to its size.
		if (Time.timeScale == 1) {
			b.transform.localScale *= 1.2f;
			yield return new WaitForSeconds (0.1f);
			b.transform.localScale /= 1.2f;
			
		}
		activo = true;
	}
	
	void setearSonido (GameObject o)
	{
		if (PlayerPrefs.GetInt("sonidos") == 1) {
			PlayerPrefs.SetInt("sonidos",0);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
			GameManager.sonidos = 0;
		}else{
			PlayerPrefs.SetInt("sonidos",1);
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
			GameManager.sonidos = 1;
		}
	}
	
	void setearMusica(GameObject o)
	{
		if (PlayerPrefs.GetInt("musica") == 1)
		{
			// Besides the stored value, the static ReproducirMusica.reproducirMusica flag is set
			// to match the new state.
			ReproducirMusica.reproducirMusica = false;
			PlayerPrefs.SetInt("musica",0);
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
			GameManager.musica = 0;
		}else{
			ReproducirMusica.reproducirMusica = true;
			PlayerPrefs.SetInt("musica",1);
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
			GameManager.musica = 1;
		}
	}

	void setearVibracion(GameObject o)
	{
		if (PlayerPrefs.GetInt("vibracion") == 1)
		{
			PlayerPrefs.SetInt("vibracion",0);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
			GameManager.vibracion = 0;
		}else{
			PlayerPrefs.SetInt("vibracion",1);
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
			GameManager.vibracion = 1;
		}
	}
}
