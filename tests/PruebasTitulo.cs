/*
 * Checks the intro and the title screen through the Partida harness: each test opens the game,
 * drives taps and the back key, then reads GameManager statics, PlayerPrefs, Engine.quit and the
 * printed log of plugin calls. On a fresh profile abrir shows the login popup, while abrirSinLogin
 * goes straight to the title. The cases cover login prompts and refusal, sound and vibration
 * toggles, Play Games buttons, the notice popup and the exit popup with its delayed quit.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// La intro y la pantalla de titulo: inicio de sesion, botones, aviso y salida (trabajos 1 a 8).
/// </summary>
public class PruebasTitulo {

	[Fact]
	public void laIntroTerminaEnMainYAtrasDuranteLaIntroCierraElJuego () {
		using(Partida p = new Partida()) {
			// A plain open runs the intro through to Main; preparar and Player.Start then start
			// again from Intro, and pressing back there quits while Intro is still loaded.
			p.abrir();
			Assert.Equal("Main", Application.loadedLevelName);

			p.preparar();
			Player.Start();
			p.hacer("atras");
			Assert.True(Engine.quit);
			Assert.Equal("Intro", Application.loadedLevelName);
			Assert.True(p.seImprimio("[StartApp] back pressed"));
		}
	}

	[Fact]
	public void elTituloApareceConTextosEscaladosAnunciosYAnalytics () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			Assert.Null(GameObject.FindGameObjectWithTag("FondoBlanco"));
			// The expected font size is 40 scaled by 480 / 800, which is 24 in integer arithmetic.
			Assert.Equal(480 * 40 / 800, p.objeto("textoEstado").guiText.fontSize);
			Assert.True(p.seImprimio("[AdMob] banner loaded"));
			Assert.True(p.seImprimio("[AdMob] interstitial loaded"));
			Assert.True(p.seImprimio("[Analytics] screen: Adivina la Palabra_Main"));
			Assert.Contains("Presentacion/BotonJugar", p.pantalla);
		}
	}

	[Fact]
	public void elPrimerArranquePideIniciarSesionYSaltearNoVuelveAPreguntar () {
		using(Partida p = new Partida()) {
			// Skipping the first login popup stores aceptaLogueo 0, and the next open shows no
			// popup.
			p.abrir();
			Assert.Contains("PopupLogin(Clone)/Saltar", p.pantalla);
			p.hacer("tocar Saltar");
			Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
			Assert.False(GameManager.logueado);
			p.abrir();
			Assert.DoesNotContain("PopupLogin", p.pantalla);
		}
	}

	[Fact]
	public void elFondoDelPopupIniciaSesion () {
		using(Partida p = new Partida()) {
			p.abrir();
			// Tapping the popup background counts as accepting, and it signs in.
			p.hacer("tocar PopupLogin(Clone)/Fondo");
			Assert.True(GameManager.logueado);
			Assert.True(p.seImprimio("[PlayGames] signed in"));
		}
	}

	[Fact]
	public void elBotonDeSesionEntraYSale () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.hacer("tocar Login/boton");
			// While signing in, the status text shows a wait message and then a success message,
			// and the button then takes its logout sprite.
			Assert.Contains("shown meanwhile:\n    Main Camera/HeaderPrincipal/ContenedorHeaderPrincipal/textoEstado: Por favor espere\n"
				+ "    Main Camera/HeaderPrincipal/ContenedorHeaderPrincipal/textoEstado: Perfecto!", p.pantalla);
			Assert.True(GameManager.logueado);
			Assert.Equal("spriteLogout", p.objeto("Login/boton").GetComponent<SpriteRenderer>().sprite.name);

			// aceptaLogueo is set to 1 before the second tap, and logging out must reset it to 0.
			PlayerPrefs.SetInt("aceptaLogueo", 1);
			p.hacer("tocar Login/boton");
			Assert.False(GameManager.logueado);
			Assert.Equal("spriteLogin", p.objeto("Login/boton").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
		}
	}

	[Fact]
	public void unInicioDeSesionRechazadoNoVuelveAPreguntar () {
		using(Partida p = new Partida()) {
			// RefuseSignIn makes the Play Games client turn down the attempt; the refusal stores
			// aceptaLogueo 0 and leaves Time.timeScale at 1.
			p.abrir(() => GooglePlayGames.Android.AndroidClient.RefuseSignIn = true);
			p.hacer("tocar PopupLogin(Clone)/Fondo");
			Assert.False(GameManager.logueado);
			Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
			Assert.Equal(1, Time.timeScale);
		}
	}

	[Fact]
	public void musicaSonidosYVibracionSeGuardanYCambianSuBoton () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			// Each toggle writes 0 to its pref and swaps its sprite to the Off version, while the
			// object keeps its On name.
			p.hacer("tocar botonMusicaOn");
			p.hacer("tocar botonSonidosOn");
			p.hacer("tocar botonVibracionOn");
			Assert.Equal(0, PlayerPrefs.GetInt("musica"));
			Assert.Equal(0, PlayerPrefs.GetInt("sonidos"));
			Assert.Equal(0, PlayerPrefs.GetInt("vibracion"));
			Assert.Equal("botonMusicaOff", p.objeto("botonMusicaOn").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("botonSonidosOff", p.objeto("botonSonidosOn").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("botonVibracionOff", p.objeto("botonVibracionOn").GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(p.seImprimio("[Audio] music stops: musicaPresentacion"));

			// The log is cleared so the checks below see only new output; with sounds off the rate
			// button plays no sound, and music turns back on by itself.
			p.salida.GetStringBuilder().Clear();
			p.hacer("tocar BotonRate");
			Assert.False(p.seImprimio("[Audio] sound"));
			p.hacer("tocar botonMusicaOn");
			Assert.Equal(1, PlayerPrefs.GetInt("musica"));
			Assert.True(p.seImprimio("[Audio] music plays: musicaPresentacion"));
		}
	}

	[Fact]
	public void losBotonesDePlayGamesAbrenLaTiendaOPidenSesion () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.hacer("tocar BotonRate");
			Assert.True(p.seImprimio("[Application] OpenURL: market://details?id=com.exampleapps.adivinaLaPalabra"));
			// Ranking without a session opens the login popup; after signing in through its
			// background, achievements and the leaderboard open directly.
			p.hacer("tocar BotonRanking");
			Assert.Contains("PopupLogin(Clone)/Fondo", p.pantalla);
			p.hacer("tocar PopupLogin(Clone)/Fondo");
			p.hacer("tocar BotonLogros");
			Assert.True(p.seImprimio("[PlayGames] achievements UI"));
			p.hacer("tocar BotonRanking");
			Assert.True(p.seImprimio("[PlayGames] leaderboard UI: LEADERBOARD_ID"));
		}
	}

	[Fact]
	public void elAvisoSeCierraYAbreElContacto () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			// Contacto opens the contact URL exactly once; continuing stores avisado 1 and removes
			// the notice and the popup flag.
			p.hacer("tocar BotonAviso");
			p.hacer("tocar Contacto");
			p.hacer("tocar BotonContinuar");
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.salida.ToString(), "OpenURL: http://www.sample-studio.example/contacto/"));
			Assert.Equal(1, PlayerPrefs.GetInt("avisado"));
			Assert.Null(p.objeto("Aviso(Clone)"));
			Assert.False(GameManager.popup);
		}
	}

	[Fact]
	public void salirDesdeElAvisoCierraElJuego () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.hacer("tocar BotonAviso");
			// The notice's Salir button quits at once.
			p.hacer("tocar BotonSalir");
			Assert.True(Engine.quit);
		}
	}

	[Fact]
	public void elPopupDeSalidaContinuaOSaleUnSegundoDespues () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.hacer("atras");
			p.hacer("tocar botonContinuar");
			Assert.Null(p.objeto("PopupSalir(Clone)"));
			Assert.False(GameManager.popup);

			// Navegacion/boton opens the exit popup again; after botonSalir the frames run until
			// the popup flag clears, quit must still be false then, and it is set only after a
			// further second.
			p.hacer("tocar Navegacion/boton");
			Player.Tap(p.objeto("PopupSalir(Clone)/botonSalir").GetComponent<BoxCollider2D>());
			while(GameManager.popup) {
				Engine.Frame();
			}
			Assert.False(Engine.quit);
			Player.Wait(1);
			Assert.True(Engine.quit);
		}
	}
}
