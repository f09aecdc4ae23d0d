/*
 * Plays categories to the end and checks the stats and final screens, the pause menu, the restart
 * popup, the header and progress kept across reopenings. Calling abrir again on the same Partida
 * resets static state but keeps its preferences file, which is how the later tests reopen the game
 * with saved progress. jugarCategoria plays nine levels and leaves the stats screen showing, or
 * the final screen after the last category.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Fin de categoria, pantalla final, pausa, reinicio, header y progreso guardado entre arranques
/// (trabajos 19 a 23 y 26).
/// </summary>
public class PruebasFin {

	/// <summary>
	/// A block counts as on only when its material alpha is exactly 1; the toggles below expect
	/// another alpha once switched off.
	/// </summary>
	static bool encendido (string bloque) {
		return GameObject.Find(bloque).renderer.material.color.a == 1;
	}

	[Fact]
	public void alTerminarUnaCategoriaSeMuestranSusEstadisticasYSeDesbloqueaLaSiguiente () {
		using(Partida p = new Partida()) {
			p.abrir();
			// Login is not skipped here; tapping the popup's background accepts it, so the Play
			// Games score and achievement lines get printed at the end.
			p.hacer("tocar PopupLogin(Clone)/Fondo");
			p.irACategoria(0);
			p.jugarCategoria();
			// Read once the ninth answer is in; the stats text, the saved preference and the
			// leaderboard report must all carry this number.
			int puntaje = GameManager.puntaje;
			Assert.Contains("Stats/categoriaStats: Categoria 1", p.pantalla);
			Assert.Contains("Stats/porcentajeCategoria: 100%", p.pantalla);
			Assert.Contains("puntajeStats/ps: " + puntaje, p.pantalla);
			Assert.Equal(puntaje, PlayerPrefs.GetInt("puntaje"));
			Assert.Equal(100, PlayerPrefs.GetInt("porcentaje_categoria_1"));
			Assert.True(p.seImprimio("[PlayGames] score reported: " + puntaje + " to LEADERBOARD_ID"));
			Assert.True(p.seImprimio("[PlayGames] achievement unlocked: ACHIEVEMENT_ID_1"));

			p.hacer("tocar rateStats");
			Assert.Equal(1, PlayerPrefs.GetInt("rate"));
			p.hacer("tocar logrosStats");
			Assert.True(p.seImprimio("[PlayGames] achievements UI"));
			p.hacer("tocar leaderboardStats");
			Assert.True(p.seImprimio("[PlayGames] leaderboard UI: LEADERBOARD_ID"));
			p.hacer("tocar Stats/Share");
			Assert.True(p.seImprimio("putExtra(\"EXTRA_SUBJECT\", \"Adivina la Palabra\")"));

			// Next unlocks category 2 and makes it current, returns to the list with its padlock
			// gone, and brings back the ad object.
			p.hacer("tocar siguienteStats");
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
			Assert.Equal(1, PlayerPrefs.GetInt("categoria_habilitada_2"));
			Assert.Equal(2, PlayerPrefs.GetInt("categoriaActual"));
			Assert.False(ControladorCategorias.instancia.bloquesCategoria[1].transform.Find("Contenedor/Candado").gameObject.activeSelf);
			Assert.NotNull(p.objeto("ads(Clone)"));
			Assert.False(GameManager.popup);
		}
	}

	[Fact]
	public void alTerminarLaUltimaCategoriaSeMuestraElFinalYUnToqueVuelveALasCategorias () {
		// With one category, finishing it shows the final screen instead of stats.
		using(Partida p = new Partida(categorias: 1)) {
			p.abrirSinLogin();
			p.irACategoria(0);
			p.jugarCategoria();
			Assert.Contains("Final/BotonFinal", p.pantalla);
			Assert.DoesNotContain("Stats/", p.pantalla);
			p.hacer("tocar BotonFinal");
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
			Assert.False(GameManager.popup);
		}
	}

	[Fact]
	public void laPausaCambiaSonidoMusicaYVibracionYVaAlMenu () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.irACategoria(0);
			p.alCartel(0);
			p.hacer("tocar BotonSettings");
			Assert.True(encendido("bloqueSonidos"));
			// One tap each turns sound, music and vibration off; their three saved preferences
			// must add up to 0 and the music must stop.
			p.hacer("tocar bloqueSonidos");
			p.hacer("tocar bloqueMusica");
			p.hacer("tocar bloqueVibracion");
			Assert.False(encendido("bloqueSonidos"));
			Assert.False(encendido("bloqueMusica"));
			Assert.False(encendido("bloqueVibracion"));
			Assert.Equal(0, PlayerPrefs.GetInt("sonidos") + PlayerPrefs.GetInt("musica") + PlayerPrefs.GetInt("vibracion"));
			Assert.True(p.seImprimio("[Audio] music stops"));
			p.hacer("tocar bloqueMusica");
			Assert.True(encendido("bloqueMusica"));

			p.hacer("tocar bloqueRate");
			Assert.True(p.seImprimio("[Application] OpenURL: market://details?id=com.exampleapps.adivinaLaPalabra"));
			p.hacer("tocar bloqueLogros");
			// Skipping the login asked for by achievements does not log in, so the leaderboard
			// first shows the login popup; only after accepting it does the second tap open the
			// leaderboard.
			p.hacer("tocar Saltar");
			p.hacer("tocar bloqueClasificacion");
			Assert.Contains("PopupLogin(Clone)/Fondo", p.pantalla);
			p.hacer("tocar PopupLogin(Clone)/Fondo");
			p.hacer("tocar bloqueClasificacion");
			Assert.True(p.seImprimio("[PlayGames] leaderboard UI: LEADERBOARD_ID"));

			// Closing clears the popup flag and drops bloqueMenu from the screen; bloqueMenu leads
			// to the title, and after returning to a level the pause must offer it again.
			p.hacer("tocar botonCerrarPausa");
			Assert.False(GameManager.popup);
			Assert.DoesNotContain("bloqueMenu", p.pantalla);
			p.hacer("tocar BotonSettings");
			p.hacer("tocar bloqueMenu");
			Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
			p.irACategoria(0);
			p.alCartel(0);
			p.hacer("tocar BotonSettings");
			Assert.Contains("bloqueMenu", p.pantalla);
		}
	}

	[Fact]
	public void reiniciarBorraElProgresoYRecargaYCancelarOAtrasCierran () {
		using(Partida p = new Partida()) {
			// Score 500 and solved key 1_0 give the restart something to erase.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("puntaje", 500); PlayerPrefs.SetInt("1_0", 1); });
			p.irACategoria(0);
			p.alCartel(0);
			p.hacer("tocar BotonSettings");
			p.hacer("tocar bloqueReiniciar");
			// Cancel and the back key each close the confirmation without resetting; the back key
			// also leaves popup2 false.
			p.hacer("tocar Cancelar");
			Assert.Null(p.objeto("popupReiniciar(Clone)"));
			p.hacer("tocar bloqueReiniciar");
			p.hacer("atras");
			Assert.Null(p.objeto("popupReiniciar(Clone)"));
			Assert.False(GameManager.popup2);

			p.hacer("tocar bloqueReiniciar");
			// Confirming removes the solved key, zeroes the score and returns to the title, where
			// the login question shows again though aceptaLogueo was 0 before.
			p.hacer("tocar Reiniciar");
			Assert.False(PlayerPrefs.HasKey("1_0"));
			Assert.Equal(0, GameManager.puntaje);
			Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
			Assert.Contains("PopupLogin(Clone)/Fondo", p.pantalla);
		}
	}

	[Fact]
	public void elHeaderVuelveDeCadaPantallaCompartoYSeEscondeEnElJuego () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			// The header button uses imgNavegacion0 on the title and imgNavegacion1 on the grid;
			// sharing prints the Android intent with the store link.
			Assert.Contains("Navegacion/boton [imgNavegacion0]", p.pantalla);
			p.hacer("tocar Share/boton");
			Assert.True(p.seImprimio("putExtra(\"EXTRA_TEXT\", \"Descarga gratis la aplicacion en : https://play.google.com/store/apps/details?id=com.exampleapps.adivinaLaPalabra\")"));
			Assert.True(p.seImprimio("startActivity("));
			p.irACategoria(0);
			Assert.Contains("Navegacion/boton [imgNavegacion1]", p.pantalla);
			// In play the main header hides and the game's own shows; its button goes back to the
			// grid (20) and swaps them, and a second tap reaches the list (10).
			p.jugarNivel(0);
			Assert.False(HeaderPrincipal.contenedorHeader.activeInHierarchy);
			Assert.True(ControladorJuego.instancia.header.activeInHierarchy);
			p.hacer("tocar Navegacion/boton");
			Assert.Equal(20, ControladorCamara.POSICION_ACTUAL);
			Assert.True(HeaderPrincipal.contenedorHeader.activeInHierarchy);
			Assert.False(ControladorJuego.instancia.header.activeInHierarchy);
			p.hacer("tocar Navegacion/boton");
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
		}
	}

	[Fact]
	public void laCategoriaSiguienteAvanzaNivelPorNivelAlVolverAAbrir () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.irACategoria(0);
			p.jugarCategoria();
			p.hacer("tocar siguienteStats");
			// Same preferences file, so category 2, unlocked by the previous run, can be opened.
			p.abrir();
			p.irACategoria(1);
			p.jugarNivel(0);
			p.responder();
			// One solved level of nine gives 11 and two give 22, matching 100 × solved / 9 with
			// the fraction dropped (11.1, 22.2).
			Assert.Equal(11, PlayerPrefs.GetInt("porcentaje_categoria_2"));
			p.resolverNivel();
			Assert.Equal(22, PlayerPrefs.GetInt("porcentaje_categoria_2"));
		}
	}

	[Fact]
	public void elProgresoYUnaAyudaCompradaSeConservanAlVolverAAbrir () {
		using(Partida p = new Partida()) {
			// Starts with 60 coins; music is turned off on the title and a help bought from the
			// store at level 0's action sign.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("monedas", 60); });
			p.hacer("tocar botonMusicaOn");
			p.irACategoria(0);
			p.alCartel(0);
			p.hacer("tocar BannerStore");
			p.hacer("tocar BotonCanjear");
			p.hacer("tocar CerrarStore");
			// alCartel already ran, so the sign is tapped directly rather than through jugarNivel,
			// which would tap a level again.
			p.hacer("tocar cartelAccion");
			p.responder();
			for(int i = 1; i < 9; i++) {
				p.resolverNivel();
			}
			p.hacer("tocar siguienteStats");
			int puntaje = GameManager.puntaje;

			// After reopening, the unused help, 100 coins, the score and music off are read back;
			// category 1 shows 100% with all nine ticks, category 2 is unlocked and category 3
			// still locked.
			p.abrir();
			Assert.Equal(1, GameManager.ayudas);
			Assert.Equal(100, GameManager.monedas);
			Assert.Equal(puntaje, GameManager.puntaje);
			Assert.Equal(0, GameManager.musica);
			p.hacer("tocar BotonJugar");
			Assert.Contains("porcentajeCategoria: 100%", p.pantalla);
			Assert.False(ControladorCategorias.instancia.bloquesCategoria[1].transform.Find("Contenedor/Candado").gameObject.activeSelf);
			Assert.True(ControladorCategorias.instancia.bloquesCategoria[2].transform.Find("Contenedor/Candado").gameObject.activeSelf);
			p.hacer("tocar FondoCategoria");
			for(int i = 0; i < 9; i++) {
				Assert.True(p.objeto("Pantallas/" + i + "/tic").activeSelf);
			}
		}
	}
}
