/*
 * Drives the title, category list, level grid, interstitial ad, other-apps screen and server
 * failures through Partida, which gives each game fresh static state, its own preferences file and
 * a content server over written test data. Each test seeds preferences in the abrir callback,
 * which runs after that reset and before the game starts, so the game reads them as stored
 * progress. Checks use the screen description, ControladorCamara.POSICION_ACTUAL (0 title, 10
 * category list, 20 level grid, -10 other apps, as the asserts show) and static game fields.
 * Server faults come from leaving the server out or deleting a data file before opening.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Regalo, categorias, niveles, anuncio intersticial, otras apps y errores del servidor (trabajos 9 a 12,
/// 24 y 25), con las reglas en que se apoyan.
/// </summary>
public class PruebasCategorias {

	/// <summary>
	/// Current Unix time in whole UTC seconds, the scale of the "last" preference; the gift tests
	/// subtract from it to put the stored visit just past or just short of one day (86400 s).
	/// </summary>
	static int ahora () {
		return (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Finds a named part under Contenedor of the n-th category block, counted from 0, so bloque(1,
	/// ...) is the second category.
	/// </summary>
	static GameObject bloque (int n, string parte) {
		return ControladorCategorias.instancia.bloquesCategoria[n].transform.Find("Contenedor/" + parte).gameObject;
	}

	[Fact]
	public void pasadoUnDiaJugarMuestraElRegaloYLuegoLasCategorias () {
		using(Partida p = new Partida()) {
			// 86401 s back is one second more than a day, so Jugar shows the gift first; the coins
			// already read 300 while it is up, and tapping it moves on to the list at 10.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("last", ahora() - 86401); });
			p.hacer("tocar BotonJugar");
			Assert.Contains("regalo(Clone)/regalo", p.pantalla);
			Assert.Equal(300, GameManager.monedas);
			p.hacer("tocar regalo");
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
			Assert.Contains("Categoria 1", p.pantalla);
		}
	}

	[Fact]
	public void antesDeUnDiaNoHayRegalo () {
		using(Partida p = new Partida()) {
			// 86000 s is under a day, so no gift appears and the coins keep the fresh value of 0.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("last", ahora() - 86000); });
			p.hacer("tocar BotonJugar");
			Assert.DoesNotContain("regalo", p.pantalla);
			Assert.Equal(0, GameManager.monedas);
		}
	}

	[Fact]
	public void laListaMuestraNombresCandadoYProgresoYUnaBloqueadaNoHaceNada () {
		using(Partida p = new Partida()) {
			// Only category 1 gets a stored percentage; with the default three categories the
			// second stays locked, with padlock shown and percentage hidden.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("porcentaje_categoria_1", 100); });
			p.hacer("tocar BotonJugar");
			Assert.Contains("Contenedor/Nombre: Categoria 3", p.pantalla);
			Assert.Contains("Contenedor/porcentajeCategoria: 100%", p.pantalla);
			Assert.Equal("spriteEstado1", bloque(0, "Estado").GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(bloque(1, "Candado").activeSelf);
			Assert.False(bloque(1, "porcentajeCategoria").activeSelf);

			// Tapping the locked block leaves the camera on the list and requests no questions.
			Player.Tap(bloque(1, "FondoCategoria").GetComponent<BoxCollider2D>());
			Player.RunUntilIdle();
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
			Assert.Null(Datos.instancia.preguntas);

			p.hacer("tocar Navegacion/boton");
			Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
		}
	}

	[Fact]
	public void laListaSeArrastraConInerciaDentroDeSuRangoYUnArrastreNoAbreCategoria () {
		using(Partida p = new Partida(categorias: 9)) {
			p.abrirSinLogin();
			p.hacer("tocar BotonJugar");
			Transform contenedor = ControladorCategorias.instancia.contenedorMovible.transform;
			float inicio = contenedor.position.y;
			// A drag of 2 lifts the container more than 1.5, and half a second after release it is
			// still rising, so the list keeps inertia; the drag neither changes screen nor loads
			// questions.
			Player.Drag(bloque(0, "FondoCategoria").GetComponent<BoxCollider2D>(), 2);
			float soltado = contenedor.position.y;
			Assert.True(soltado > inicio + 1.5f);
			Player.Wait(0.5f);
			Assert.True(contenedor.position.y > soltado);
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
			Assert.Null(Datos.instancia.preguntas);

			// Upper limit: 9 × (1.3 + 0.1) = 12.6, minus (inicio + 4.6), that is 8 − inicio; the
			// four drags of 3 must end clamped there, and the -20 drag must stop exactly at the
			// starting height, to three decimals.
			float tope = 9 * (1.3f + 0.1f) - (inicio + 4.6f);
			for(int i = 0; i < 4; i++) {
				p.hacer("arrastrar Categorias/contenedorMovible/BloqueCategoria(Clone)/Contenedor/FondoCategoria 3");
			}
			Assert.Equal(tope, contenedor.position.y, 3);
			p.hacer("arrastrar 4 -20");
			Assert.Equal(inicio, contenedor.position.y, 3);
		}
	}

	[Fact]
	public void abrirUnaCategoriaDescargaSusPreguntasEImagenesYMuestraLosNiveles () {
		using(Partida p = new Partida()) {
			// Current category 1, current level 2 and key 1_0 for solved level 0; the grid must
			// tick level 0, open level 2 and keep level 1, neither solved nor current, locked and
			// disabled.
			p.abrir(() => {
				PlayerPrefs.SetInt("aceptaLogueo", 0);
				PlayerPrefs.SetInt("categoriaActual", 1);
				PlayerPrefs.SetInt("pantallaActual", 2);
				PlayerPrefs.SetInt("1_0", 1);
			});
			p.hacer("tocar BotonJugar");
			p.hacer("tocar FondoCategoria");
			Assert.Contains("textoEstadoCarga: cargando imagen 1 de 9", p.pantalla);
			Assert.Equal(20, ControladorCamara.POSICION_ACTUAL);
			Assert.Equal(9, Datos.instancia.preguntas.Count);
			Assert.Equal("sol.png", Datos.instancia.imagenes[0].name);
			Assert.Equal(64, Datos.instancia.imagenes[0].width);
			Assert.True(p.objeto("Pantallas/0/tic").activeSelf);
			Assert.False(p.objeto("Pantallas/2/Fondo").transform.parent.Find("candado").gameObject.activeSelf);
			Assert.True(p.objeto("Pantallas/1/Fondo").transform.parent.Find("candado").gameObject.activeSelf);
			Assert.False(p.objeto("Pantallas/1/Fondo").transform.parent.GetComponent<BloquePantalla>().habilitado);
		}
	}

	[Fact]
	public void elAnuncioCuentaHastaMostrarElIntersticialYBloqueaLosToques () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			p.irACategoria(0);
			// Tapping a level shows the countdown at 2, and a tap on the action sign meanwhile
			// does not start play.
			p.hacer("tocar Pantallas/0/Fondo");
			Assert.Contains("Texto: Anuncios en 2", p.pantalla);
			p.hacer("tocar cartelAccion");
			Assert.False(GameManager.jugando);
			p.hacer("esperar 1");
			Assert.Contains("Texto: Anuncios en 1", p.pantalla);
			// Cleared so both AdMob lines below must come from the last two seconds, when the
			// countdown ends and the ad object is gone.
			p.salida.GetStringBuilder().Clear();
			p.hacer("esperar 2");
			Assert.True(p.seImprimio("[AdMob] interstitial shown"));
			Assert.True(p.seImprimio("[AdMob] interstitial loaded"));
			Assert.Null(p.objeto("ads(Clone)"));
		}
	}

	[Fact]
	public void otrasAppsMuestraNombresComentariosEImagenesYAbreSuDireccion () {
		using(Partida p = new Partida()) {
			p.abrirSinLogin();
			// The list shows each app's name and comment; tapping an app opens its market address
			// from the test data.
			p.hacer("tocar BotonMasJuegos");
			Assert.Equal(-10, ControladorCamara.POSICION_ACTUAL);
			Assert.Contains("\"App 2\" \"Comentario 2\"", p.pantalla);
			Assert.Equal("app1.png", p.objeto("Container/imagen").GetComponent<SpriteRenderer>().sprite.name);
			p.hacer("arrastrar Container/fondo 1");
			Assert.True(p.objeto("Apps").transform.position.y > 0.9f);
			p.hacer("tocar Container/fondo");
			Assert.True(p.seImprimio("[Application] OpenURL: market://details?id=com.prueba.app"));
			p.hacer("tocar Navegacion/boton");
			Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
		}
	}

	[Fact]
	public void sinServidorApareceElErrorYCerrarloVuelveAlTitulo () {
		// Without a server the category request fails, so Jugar shows the connection error;
		// closing it returns to the title and clears the popup flag.
		using(Partida p = new Partida(conServidor: false)) {
			p.abrirSinLogin();
			p.hacer("tocar BotonJugar");
			Assert.Contains("Error(Clone)/texto: Error al conectarse al servidor", p.pantalla);
			p.hacer("tocar CerrarError");
			Assert.Equal(0, ControladorCamara.POSICION_ACTUAL);
			Assert.False(GameManager.popup);
			Assert.Null(p.objeto("Error(Clone)"));
		}
	}

	[Fact]
	public void unaMiniaturaQueFallaMuestraElErrorEnOtrasAppsYNoDespues () {
		using(Partida p = new Partida()) {
			// One missing thumbnail fails the other-apps screen with the connection message, and
			// the category list afterward must load without it.
			System.IO.File.Delete(System.IO.Path.Combine(p.carpeta, "datos", "img", "apps", "app2.png"));
			p.abrirSinLogin();
			p.hacer("tocar BotonMasJuegos");
			Assert.Contains("Error(Clone)/texto: Error al conectarse al servidor", p.pantalla);
			p.hacer("tocar CerrarError");
			p.hacer("tocar BotonJugar");
			Assert.DoesNotContain("Error(Clone)", p.pantalla);
			Assert.Contains("\"Categoria 1\"", p.pantalla);
		}
	}

	[Fact]
	public void unaImagenQueFallaMuestraSuMensaje () {
		using(Partida p = new Partida()) {
			// A missing question image gives its own message, and the game stays on the list
			// instead of opening the grid.
			System.IO.File.Delete(System.IO.Path.Combine(p.carpeta, "datos", "img", "adivina-la-palabra", "sol.png"));
			p.abrirSinLogin();
			p.irACategoria(0);
			Assert.Contains("Error(Clone)/texto: Se ha producido un error!", p.pantalla);
			Assert.Equal(10, ControladorCamara.POSICION_ACTUAL);
		}
	}
}
