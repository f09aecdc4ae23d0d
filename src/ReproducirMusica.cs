/*
 * Music player driven by the static reproducirMusica flag. Start turns the flag on when the saved
 * musica preference is 1. Update then starts or stops the AudioSource to match the flag, which
 * also restarts a clip that has ended, and saves the choice back to PlayerPrefs.
 */
using UnityEngine;

public class ReproducirMusica : MonoBehaviour {

	public static bool reproducirMusica;

	public AudioClip musicaPresentacion;

	public AudioClip[] musicaJuego = new AudioClip[1];

	void Start (){

		reproducirMusica = false;

		if(PlayerPrefs.GetInt("musica") == 1){

			audio.Play();
			reproducirMusica = true;

		}

	}

	void Update () {

		if(reproducirMusica){

			if(!audio.isPlaying){

				reproducir();

			}
			
		}else{

			if(audio.isPlaying){
				
				apagar();
				
			}

		}
	}

	private void reproducir(){

		PlayerPrefs.SetInt("musica", 1);
		audio.Play();
		reproducirMusica = true;

	}

	private void apagar(){

		PlayerPrefs.SetInt("musica", 0);
		audio.Stop();
		reproducirMusica = false;

	}

	public void reproducirMusicaJugar(){

		audio.Stop();
		audio.clip = musicaJuego[ Random.Range(0, musicaJuego.Length) ];
		if(GameManager.musica == 1) audio.Play();

	}

	public void reproducirMusicaPresentacion(){

		// Skips the restart when the presentation track is already loaded.
		if(audio.clip != musicaPresentacion){

			audio.Stop();
			audio.volume = 0.3f;
			audio.clip = musicaPresentacion;
			if(GameManager.musica == 1) audio.Play();

		}
	}

}
