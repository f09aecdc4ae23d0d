/*
 * Drives a single level of the game end to end through the Partida harness: it opens with login
 * declined, enters the first category and level, then types, taps board blocks and waits while
 * reading the printed screen dump and log. Each test checks the GameManager statics and
 * PlayerPrefs left after the scripted input, covering scoring, unlock rules, keyboard and board
 * layout, timeout, the info panel, helps, the store and the streak bonus. Prefs the game must see
 * at start are set inside the callback given to abrir, not after it returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Una pregunta: teclado, tablero, tiempo, informacion, ayudas, tienda y bonus (trabajos 13 a 18), con las
/// reglas del puntaje, del desbloqueo de niveles y del armado del teclado y del tablero.
/// </summary>
public class PruebasJuego {

	/// <summary>
	/// Opens the game with aceptaLogueo set to 0 so no login popup appears, runs the optional extra
	/// setup in the same callback, then enters category 0 and level 0; it returns the same Partida
	/// so callers can wrap it in using.
	/// </summary>
	static Partida enPregunta (Partida p, System.Action antes = null) {
		p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); if(antes != null) antes(); });
		p.irACategoria(0);
		p.jugarNivel(0);
		return p;
	}

	/// <summary>
	/// Reads the BloqueLetra component of each board block, in the order ControladorTablero keeps
	/// them, so the letters can be compared as one string.
	/// </summary>
	static BloqueLetra[] tablero () {
		return ControladorTablero.instancia.bloques.Select(b => b.GetComponent<BloqueLetra>()).ToArray();
	}

	[Fact]
	public void unaPreguntaSeJuegaConTecladoYTableroYPuntuaAlAcertar () {
		using(Partida p = enPregunta(new Partida())) {
			// The first level shows 1 of 9 answered, type Cosa, a counter at 29 and the sol image,
			// and the banner is hidden during play.
			Assert.Contains("header/preguntasRealizadas: 1/9", p.pantalla);
			Assert.Contains("Juego/tipo: Cosa", p.pantalla);
			Assert.Contains("header/contador: 29", p.pantalla);
			Assert.Equal("sol.png", p.objeto("Juego/img").GetComponent<SpriteRenderer>().sprite.name);
			Assert.True(p.seImprimio("[AdMob] banner hidden"));

			// A wrong three-letter word fills the board, vibrates and opens no popup; tapping
			// every block gives the letters back, and after half a second the board is empty and
			// the score is still 0.
			p.escribir("los");
			Assert.Equal("los", string.Concat(tablero().Select(b => b.letraFalsa)));
			Assert.True(p.seImprimio("[Handheld] Vibrate"));
			Assert.False(GameManager.popup);
			foreach(GameObject b in ControladorTablero.instancia.bloques) {
				Player.Tap(b.GetComponent<BoxCollider2D>());
			}
			p.hacer("esperar 0.5");
			Assert.Equal("", string.Concat(tablero().Select(b => b.letraFalsa)));
			Assert.Equal(0, GameManager.puntaje);

			// The right word gives 20 points and 10 coins, marks key 1_0 as solved, moves
			// pantallaActual to 1, shows the banner again and brings the action sign to full
			// scale.
			p.escribir("sol");
			Assert.Equal(20, GameManager.puntaje);
			Assert.Equal(10, GameManager.monedas);
			Assert.Equal(1, PlayerPrefs.GetInt("1_0"));
			Assert.Equal(1, PlayerPrefs.GetInt("pantallaActual"));
			Assert.Equal(20, PlayerPrefs.GetInt("puntaje"));
			Assert.Equal(1, GameManager.pantallaSeleccionada);
			Assert.True(p.seImprimio("[AdMob] banner shown"));
			Assert.Equal(Vector3.one, p.objeto("Juego/cartelAccion").transform.localScale);
			Assert.Equal("spriteCartelAccion1", p.objeto("Juego/cartelAccion").GetComponent<SpriteRenderer>().sprite.name);
		}
	}

	[Fact]
	public void sinVibracionUnErrorNoVibra () {
		// Vibration and sounds are both switched off before start, so a wrong word must print no
		// vibrate call.
		using(Partida p = enPregunta(new Partida(), () => { PlayerPrefs.SetInt("vibracion", 0); PlayerPrefs.SetInt("sonidos", 0); })) {
			p.escribir("los");
			Assert.False(p.seImprimio("[Handheld] Vibrate"));
		}
	}

	[Fact]
	public void elTecladoTieneCatorceTeclasConLasLetrasDeLaRespuestaYVocales () {
		using(Partida p = enPregunta(new Partida())) {
			// Key labels come from each key's Letra child; the answer is sol, so its three letters
			// must appear, and every key from index 3 on must be a vowel.
			string[] letras = ControladorTeclado.instancia.teclas.Select(t => t.transform.Find("Letra").GetComponent<TextMesh>().text).ToArray();
			Assert.Equal(14, letras.Length);
			foreach(string l in new[] { "s", "o", "l" }) {
				Assert.Contains(l, letras);
			}
			Assert.All(letras.Where((l, i) => i >= 3), l => Assert.Contains(l, new[] { "a", "e", "i", "o", "u" }));
		}
	}

	[Fact]
	public void lasPalabrasDeLaRespuestaVanEnFilasSinSusSeparadores () {
		using(Partida p = new Partida()) {
			// Edits the first category's question file on disk before the game opens, turning the
			// answer nube into nube, cielo so that a later level has a comma-separated two-word
			// answer.
			string preguntas = System.IO.Path.Combine(p.carpeta, "datos", "com.exampleapps.adivinaLaPalabra", "preguntas", "1.json");
			System.IO.File.WriteAllText(preguntas, System.IO.File.ReadAllText(preguntas).Replace("\"nube\"", "\"nube, cielo\""));
			enPregunta(p);
			p.responder();
			p.hacer("tocar cartelAccion");
			Assert.Equal("mar azul", GameManager.respuestaCorrecta);
			// mar azul has seven letters; the space is dropped and the words go on two rows, with
			// three blocks in the row whose y is met first.
			Assert.Equal(7, ControladorTablero.instancia.bloques.Length);
			float[] filas = ControladorTablero.instancia.bloques.Select(b => b.transform.position.y).Distinct().ToArray();
			Assert.Equal(2, filas.Length);
			Assert.Equal(3, ControladorTablero.instancia.bloques.Count(b => b.transform.position.y == filas[0]));

			p.responder();
			p.hacer("tocar cartelAccion");
			// The comma and the space are both dropped, so nine blocks spell nubecielo; solving it
			// selects level 3.
			Assert.Equal("nubecielo", string.Concat(tablero().Select(b => b.letra)));
			p.escribir("nubecielo");
			Assert.Equal(3, GameManager.pantallaSeleccionada);
		}
	}

	[Fact]
	public void alAcabarseElTiempoApareceElAvisoYSePuntuaMenos () {
		using(Partida p = enPregunta(new Partida())) {
			// Waiting 30 seconds uses up the timer; the time-up notice then sits at local y 3, and
			// a right answer earns only MONEDAS_POR_PREGUNTA points instead of the 20 given in
			// time.
			Player.Wait(30);
			Assert.Equal(0, GameManager.tiempoRespuesta);
			Assert.Equal(3, ControladorHeader.instancia.avisoFinTiempo.transform.localPosition.y, 3);
			p.responder();
			Assert.Equal(GameManager.MONEDAS_POR_PREGUNTA, GameManager.puntaje);
		}
	}

	[Fact]
	public void unNivelYaResueltoNoSumaPuntosNiAvanzaElNivelActual () {
		// Key 1_0 is already solved and saved category 1 is at level 3, so answering again still
		// gives the 10 coins but no points, leaves pantallaActual at 3 and adds nothing to the
		// bonus streak.
		using(Partida p = enPregunta(new Partida(), () => { PlayerPrefs.SetInt("1_0", 1); PlayerPrefs.SetInt("pantallaActual", 3); PlayerPrefs.SetInt("categoriaActual", 1); })) {
			p.responder();
			Assert.Equal(0, GameManager.puntaje);
			Assert.Equal(10, GameManager.monedas);
			Assert.Equal(3, GameManager.pantallaActual);
			Assert.Equal(0, ControladorBonus.contador);
		}
	}

	[Fact]
	public void enOtraCategoriaQueLaGuardadaNoSeAvanzaElNivelActual () {
		using(Partida p = new Partida()) {
			// Category index 2 uses key prefix 3 (index 0 uses 1_0) and must be unlocked through
			// categoria_habilitada_3; it differs from the saved categoriaActual 2, so the answer
			// scores and marks 3_0 but pantallaActual stays 0.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("categoriaActual", 2); PlayerPrefs.SetInt("categoria_habilitada_3", 1); });
			p.irACategoria(2);
			p.jugarNivel(0);
			p.responder();
			Assert.Equal(20, GameManager.puntaje);
			Assert.Equal(0, GameManager.pantallaActual);
			Assert.Equal(1, PlayerPrefs.GetInt("3_0"));
		}
	}

	[Fact]
	public void laInformacionDeLaPreguntaSeMuestraEnElCartelSiguienteYAbreSuLink () {
		using(Partida p = enPregunta(new Partida())) {
			// After an answer the info panel shows DatosPrueba.INFO; its Link opens
			// DatosPrueba.LINK, and moving on destroys the panel and clears GameManager.info.
			p.responder();
			Assert.Contains("Informacion(Clone)/Canvas/Text: " + DatosPrueba.INFO, p.pantalla);
			p.hacer("tocar Link");
			Assert.True(p.seImprimio("[Application] OpenURL: " + DatosPrueba.LINK));
			p.hacer("tocar cartelAccion");
			Assert.Null(p.objeto("Informacion(Clone)"));
			Assert.Equal("", GameManager.info);
		}
	}

	[Fact]
	public void laAyudaQuitaUnaLetraFalsaPoneLaCorrectaYSinAyudasAbreLaTienda () {
		// Starts with two helps. With l typed, the first help puts o at position 1 and keeps the
		// wrong l; after the second help and a half-second wait, the l is gone and s is at
		// position 0, and the label shows Gratis; a third tap opens the store with a zero balance.
		using(Partida p = enPregunta(new Partida(), () => PlayerPrefs.SetInt("ayudas", 2))) {
			Assert.Contains("cantidadAyudas: (2)", p.pantalla);
			p.escribir("l");
			p.hacer("tocar BotonAyuda");
			Assert.Equal("lo", tablero()[0].letraFalsa + tablero()[1].letraFalsa);
			Assert.Contains("cantidadAyudas: (1)", p.pantalla);
			p.hacer("tocar BotonAyuda");
			p.hacer("esperar 0.5");
			Assert.Equal("so", tablero()[0].letraFalsa + tablero()[1].letraFalsa);
			Assert.Contains("cantidadAyudas:  Gratis", p.pantalla);
			p.hacer("tocar BotonAyuda");
			Assert.True(GameManager.popup);
			Assert.Contains("Store/saldoDisponible: Disponible : 0", p.pantalla);
		}
	}

	[Fact]
	public void laTiendaCanjeaPagaVideoGooglePlayYFacebookUnaVezYSeCierra () {
		using(Partida p = new Partida()) {
			// Starts with 60 coins; one exchange leaves 10 and gives one help, so it costs 50, and
			// a second exchange is refused.
			p.abrir(() => { PlayerPrefs.SetInt("aceptaLogueo", 0); PlayerPrefs.SetInt("monedas", 60); });
			p.irACategoria(0);
			p.alCartel(0);
			p.hacer("tocar BannerStore");
			Assert.Contains("Store/saldoDisponible: Disponible : 60", p.pantalla);
			p.hacer("tocar BotonCanjear");
			Assert.Contains("Store/mensaje: Canje realizado!", p.pantalla);
			Assert.Equal(1, GameManager.ayudas);
			p.hacer("tocar BotonCanjear");
			Assert.Contains("Store/mensaje: No tienes suficientes monedas", p.pantalla);
			Assert.Equal(10, GameManager.monedas);

			// Video, Google Play and Facebook each reward coins, raising the balance from 10 to
			// 360, so together they add 350, and the gplay and facebook flags are stored.
			p.hacer("tocar BotonVideo");
			Assert.True(p.seImprimio("[UnityAds] video shown: rewardedVideoZone"));
			p.hacer("tocar BotonGooglePlay");
			Assert.True(p.seImprimio("[Application] OpenURL: market://details?id=com.exampleapps.adivinaLaPalabra"));
			p.hacer("tocar BotonFacebook");
			Assert.True(p.seImprimio("[Application] OpenURL: fb://page/000000000000000"));
			Assert.Equal(360, GameManager.monedas);
			Assert.Equal(1, PlayerPrefs.GetInt("gplay"));
			Assert.Equal(1, PlayerPrefs.GetInt("facebook"));
			// After one second the balance label is updated and the three reward buttons are gone.
			p.hacer("esperar 1");
			Assert.Contains("Disponible : 360", p.pantalla);
			Assert.DoesNotContain("BotonVideo", p.pantalla);
			Assert.DoesNotContain("BotonGooglePlay", p.pantalla);
			Assert.DoesNotContain("BotonFacebook", p.pantalla);

			// Back closes the store and clears the popup flag; the video button is still hidden
			// when the store opens again, and CerrarStore closes it leaving clicks enabled.
			p.hacer("atras");
			Assert.False(GameManager.popup);
			Assert.DoesNotContain("Store/", p.pantalla);
			p.hacer("tocar BannerStore");
			Assert.DoesNotContain("BotonVideo", p.pantalla);
			p.hacer("tocar CerrarStore");
			Assert.False(GameManager.popup);
			Assert.True(GameManager.clickHabilitado);
		}
	}

	[Fact]
	public void cincoAciertosSeguidosDanElBonusX5 () {
		using(Partida p = enPregunta(new Partida())) {
			// Four solved levels at 20 points each add up to 80, and no simple bonus sound plays.
			p.responder();
			for(int i = 1; i < 4; i++) {
				p.resolverNivel();
			}
			Assert.Equal(80, GameManager.puntaje);
			Assert.False(p.seImprimio("sonidoBonusSimple"));
			// An ads object may be present between levels; the test then waits 3 seconds before
			// tapping cartelAccion.
			if(p.objeto("ads(Clone)") != null) {
				p.hacer("esperar 3");
			}
			p.hacer("tocar cartelAccion");
			string r = GameManager.respuestaCorrecta;
			// The fifth answer is typed except for its last letter, which is tapped on the first
			// key that is active, has its collider enabled and shows that letter.
			p.escribir(r.Substring(0, r.Length - 1));
			Player.Tap(ControladorTeclado.instancia.teclas.First(t => t.activeInHierarchy && t.GetComponent<BoxCollider2D>().enabled
				&& t.transform.Find("Letra").GetComponent<TextMesh>().text == r.Substring(r.Length - 1)).GetComponent<BoxCollider2D>());
			Player.Wait(1);
			// The fifth right answer in a row shows X5 and takes the score from 80 to 200, so this
			// level adds 120.
			Assert.Equal("X5", GameObject.Find("Bonus(Clone)/cantidadBonus").GetComponent<TextMesh>().text);
			Assert.Equal(200, GameManager.puntaje);
		}
	}
}
