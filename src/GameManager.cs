using UnityEngine;
using System;
using System.Collections;
using System.Security.Cryptography;
using GoogleMobileAds.Api;

public class GameManager : MonoBehaviour {
		
	void Awake () {
		
		paquete = "com.exampleapps.adivinaLaPalabra";
		carpeta = "adivina-la-palabra";
		
		urlFacebook = "fb://page/000000000000000";
		urlWebServer = "http://www.server.example/apps/paquetes/";
		urlAndroidStore = "market://details?id=" + paquete;
		
		categoriaActual = PlayerPrefs.GetInt("categoriaActual");
		respuestasCorrectas = 0;
		puntajePreguntaTiempo = MONEDAS_POR_PREGUNTA;

		puntaje = Mathf.Clamp(PlayerPrefs.GetInt("puntaje"), 0, 1000000);
		monedas = PlayerPrefs.GetInt("monedas");        
		
		clickHabilitado = true;
		videoHabilitado = true;
		ayudas = PlayerPrefs.GetInt("ayudas");
		categoriaActual = PlayerPrefs.GetInt("categoriaActual");
		
		if(!PlayerPrefs.HasKey("pantallaActual")) {
				PlayerPrefs.SetInt("pantallaActual",0);
				
		}
		
		if(!PlayerPrefs.HasKey("avisado")) {
				PlayerPrefs.SetInt("avisado",0);
		}
		
        
		if(!PlayerPrefs.HasKey("last")) {
				int t = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970,1,1))).TotalSeconds;
				PlayerPrefs.SetInt("last",t);
		}
		
		pantallaActual = PlayerPrefs.GetInt("pantallaActual") >= 20 ? 0 : PlayerPrefs.GetInt("pantallaActual") ;
		pantallaSeleccionada = 0;
	}	
	
	void Start () {
			checkFontSize();
		if(!Application.isEditor) {
			StartApp.StartAppWrapper.loadAd();
		}
		StartCoroutine(crearIntersticial());
		crearBanner();
	}

	public static IEnumerator crearIntersticial() {
		interstitial = new InterstitialAd("ca-app-pub-0000000000000000/0000000000");
		
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		
		yield return null;
	}
		
	public static void guardarPuntaje() {
		PlayerPrefs.SetInt("puntaje",Mathf.Clamp(puntaje,0,1000000));
		PlayerPrefs.SetInt("monedas",monedas);
		ControladorStore.guardarAyudas();
	}
	
	public static void save() {
		if(PlayerPrefs.GetInt(categoriaActual + "_" + pantallaSeleccionada) == 0) {
			int porcentaje = (pantallaActual * 100) / GameManager.PANTALLAS_POR_NIVEL;
			PlayerPrefs.SetInt(categoriaActual + "_" + pantallaSeleccionada,1);
			PlayerPrefs.SetInt("porcentaje_categoria_" + categoriaActual, porcentaje);
			
			PlayerPrefs.SetInt("puntaje",puntaje);
			PlayerPrefs.SetInt("categoriaActual",categoriaActual);
		}
	}

	public static void crearBanner() {
        #if UNITY_ANDROID
	    bannerView = new BannerView("ca-app-pub-0000000000000000/0000000000", AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        #endif
    }
    
    public static void destruirBanner() {
	    #if UNITY_ANDROID
        if(bannerView != null) {
			bannerView.Destroy();
		}
        #endif
	}
	
	public static void ocultarBanner() {
        #if UNITY_ANDROID
        if(bannerView != null) {
            bannerView.Hide();
        }
    	#endif
	}

	public static void mostrarBanner() {
        #if UNITY_ANDROID
		if(bannerView != null) {
			bannerView.Show();
		}
        #endif
	}
	
	public void checkFontSize() {
			GUIText[] textos = (GUIText[]) FindObjectsOfType(typeof(GUIText));
			foreach (GUIText texto in textos) {
					int fSizeOriginal = texto.fontSize;
					var fSizeNuevo = Screen.width * fSizeOriginal / 800;
					texto.fontSize = fSizeNuevo;
			}
	}
	
	public static IEnumerator share (GameObject o) {
		if(o.GetComponent<Animation>()) {
			o.animation.Play("boton");
			yield return new WaitForSeconds(o.animation["boton"].length * 2f);
		} 
		#if UNITY_ANDROID
		if(!Application.isEditor) {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), NOMBRE_JUEGO);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Descarga gratis la aplicacion en : https://play.google.com/store/apps/details?id=" + GameManager.paquete);
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "COMPARTE LA APP!");
            currentActivity.Call("startActivity", jChooser);
        	}
		#endif
	}
	
	public static void admobIntersticial() {
		#if UNITY_ANDROID
		if(!UnityEngine.Application.isEditor && interstitial.IsLoaded()) {
			interstitial.Show();
		}
		#endif
	}
	
	public static void determinarIntersticial () {
		GameObject ads = (GameObject) Instantiate(Resources.Load("ads"));
		ads.GetComponent<ControladorAds>().Sponsor = "admob";
    }
    public const int DURACION_CARTEL = 2;
		
	public const int TIEMPO_REGALO = 86400;
	
		public const int PANTALLAS_POR_NIVEL = 9;
		public const int MONEDAS_POR_PREGUNTA = 10;
		public const int CANTIDAD_TECLAS_FILA = 7;
		public const int CANTIDAD_FILAS_TECLADO = 2;
		public const int INTERVALO_INTERSTICIAL = 6;
    public const int PRECIO_AYUDAS = 50;
    
		public const string NOMBRE_JUEGO = "Adivina la Palabra";

		public static int vibracion;
		public static int musica;
		public static int sonidos;
		public static string info = string.Empty;

		public static int puntaje;
		public static int monedas;
		public static int tiempoRespuesta;
		public static int respuestasCorrectas;
		public static int ayudas;
		public static int indiceCategoria;
		public static int cantidadPalabras;
		public static int pantallaActual;
		public static int pantallaSeleccionada;
		public static int categoriaActual;
		public static int puntajePreguntaTiempo;

		
		public static string[] opciones = new string[4];
		public static string nombreCategoriaActual;
		public static string preguntaActual;
		public static string respuestaCorrecta;
		public static string tipo;
		public static string urlWebServer;
		public static string puntajePregunta;
		public static string imagenPregunta;
		public static string urlAndroidStore;
		public static string modulo;
		public static string urlFacebook;
		public static string paquete;
		public static string carpeta;
		public static string link;
		
		public static bool ads = true;
		public static bool start;
		public static bool jugando;
		public static bool logueado;
		public static bool clickHabilitado;
		public static bool popup;
		public static bool popup2;
		public static bool cargando;
		public static bool videoHabilitado;
		
		public static string tablaClasificacion = "LEADERBOARD_ID";
		
		public static BannerView bannerView;
		
		public static InterstitialAd interstitial;
		
		public static char[] letras;
}
