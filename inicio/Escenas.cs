/*
 * Builds the intro and main scenes by chaining Armado's helpers. Those helpers create each object
 * under the parent passed in, so the hierarchy and the child names come straight from these calls.
 * crearMain makes the camera with its manager scripts, the sound objects and one root per screen,
 * then builds the game screen, whose pop-up screens all come from pantallaEmergente. Clips added
 * to one object share its single Animation component, so an object can hold several. As its last
 * step crearMain runs rellenar on every root, filling public sprite and sound fields that are
 * still empty.
 */
using UnityEngine;
using UnityEngine.UI;
using static Armado;

/// <summary>
/// Las dos escenas del juego armadas en codigo: la intro (escena 0) y "Main" (escena 1). Cada objeto
/// tiene solo los hijos, componentes, tags, nombres y campos que los scripts buscan. Las pantallas de
/// "Main" estan en las X de ControladorCamara; la camara muestra 6 x 10 unidades.
/// </summary>
public static class Escenas {

	public static void crearIntro () {
		// The camera sits at z -10, so any child given local z 10 ends up at world z 0, the plane
		// where the sprites are built.
		GameObject camara = objeto("Main Camera", null, 0, 0, -10);
		camara.tag = "MainCamera";
		camara.AddComponent<Camera>();
		camara.AddComponent<Util>();

		GameObject intro = imagen("WelveRo", null, 0, 0, 4, 4);
		GameObject caiman = imagen("caiman", intro, 0, 0.5f, 2, 1);
		// The caiman child reaches WelveRo through its field; its parpado clip lives on the
		// caiman's own Animation, apart from the two intro clips.
		intro.AddComponent<WelveRo>().caiman = caiman;
		clip(intro, "intro", 0.5f);
		clip(intro, "introFin", 0.5f);
		clip(caiman, "parpado", 0.3f);

		objeto("StartAppBackPlugin", null, 0, 0).AddComponent<StartAppBackPlugin>();
	}

	public static void crearMain () {
		GameObject camara = objeto("Main Camera", null, 0, 0, -10);
		camara.tag = "MainCamera";
		camara.AddComponent<Camera>();
		camara.AddComponent<GameManager>();
		camara.AddComponent<Datos>().textoEstadoCarga = texto("textoEstadoCarga", camara, 0, -3.8f);
		camara.AddComponent<Util>();
		camara.AddComponent<ControladorCamara>();
		camara.AddComponent<Analytics>();
		clip(camara, "colorCamara", 0.5f);
		// texto takes no z, so the text is found again by name and moved to local z 10; with the
		// camera at z -10 that puts it at world z 0.
		camara.transform.Find("textoEstadoCarga").localPosition = new Vector3(0, -3.8f, 10);

		objeto("GoogleAnalytics", null, 0, 0).AddComponent<GoogleAnalytics>();
		objeto("Sounds", null, 0, 0).AddComponent<Sounds>();
		GameObject musica = objeto("Musica", null, 0, 0);
		// rellenar only fills public fields of MonoBehaviour scripts, so the AudioSource gets its
		// placeholder clip here; giving the same clip to ReproducirMusica leaves that field filled
		// too.
		AudioSource fuente = musica.AddComponent<AudioSource>();
		fuente.clip = AudioClip.Create("musicaPresentacion", 1, 1, 44100, false);
		musica.AddComponent<ReproducirMusica>().musicaPresentacion = fuente.clip;

		// The presentation is built before the header because crearHeader writes the login button
		// into its ControladorPresentacion.
		GameObject presentacion = crearPresentacion();
		crearHeader(camara, presentacion.GetComponent<ControladorPresentacion>());
		crearApps();
		crearCategorias();
		objeto("Pantallas", null, ControladorCamara.POSICION_PANTALLAS, 0).AddComponent<ControladorPantallas>();
		crearJuego(musica);

		// Runs after every object above exists; keeping only parentless transforms visits each
		// tree once, and rellenar reaches the children, inactive ones included, from each root.
		foreach(Transform raiz in Object.FindObjectsOfType(typeof(Transform))) {
			if(raiz.parent == null) {
				rellenar(raiz.gameObject);
			}
		}
	}

	static GameObject crearPresentacion () {
		GameObject presentacion = objeto("Presentacion", null, ControladorCamara.POSICION_PRESENTACION, 0);
		ControladorPresentacion cp = presentacion.AddComponent<ControladorPresentacion>();
		clip(presentacion, "presentacion", 1);
		clip(presentacion, "tituloIdle", 1);
		imagen("Titulo", presentacion, 0, 2.6f, 4, 1.2f);
		// botonJugar already has the boton clip from boton; the extra botonJugar clip joins the
		// same Animation.
		cp.botonJugar = boton("BotonJugar", presentacion, 0, 1, 2.4f, 0.9f);
		clip(cp.botonJugar, "botonJugar", 0.3f);
		boton("BotonMasJuegos", presentacion, 0, -0.2f, 2.4f, 0.8f);
		boton("BotonAviso", presentacion, 0, -1.3f, 2.4f, 0.8f);

		GameObject botonera = objeto("Botonera", presentacion, 0, 0);
		ControladorBotonera cb = botonera.AddComponent<ControladorBotonera>();
		// The three toggles form a row at y -2.6, 1.5 units apart; the Google Play row repeats
		// that spacing at y -3.8.
		cb.bm = boton("botonMusicaOn", botonera, -1.5f, -2.6f, 0.9f, 0.9f);
		cb.bs = boton("botonSonidosOn", botonera, 0, -2.6f, 0.9f, 0.9f);
		cb.bv = boton("botonVibracionOn", botonera, 1.5f, -2.6f, 0.9f, 0.9f);

		GameObject botoneraGP = objeto("BotoneraGP", presentacion, 0, 0);
		botoneraGP.AddComponent<ControladorBotoneraGP>();
		boton("BotonRate", botoneraGP, -1.5f, -3.8f, 0.9f, 0.9f);
		boton("BotonLogros", botoneraGP, 0, -3.8f, 0.9f, 0.9f);
		boton("BotonRanking", botoneraGP, 1.5f, -3.8f, 0.9f, 0.9f);
		return presentacion;
	}

	/// <summary>
	/// El header va dentro de la camara, asi se ve en todas las pantallas; su Awake y su Start lo
	/// acomodan al ancho de la camara.
	/// </summary>
	static void crearHeader (GameObject camara, ControladorPresentacion cp) {
		// Local z 10 under the camera gives world z 0; y 4.45 is 0.55 below the top of a view 10
		// units tall.
		GameObject header = objeto("HeaderPrincipal", camara, 0, 4.45f, 10);
		HeaderPrincipal hp = header.AddComponent<HeaderPrincipal>();
		hp.fondo = imagen("fondo", header, 0, 0, 1, 1.1f, 0.5f);
		textoGUI("textoEstado", objeto("ContenedorHeaderPrincipal", header, 0, 0), 0.5f, 0.93f);
		// Each field holds the wrapper from botonHeader, not the touchable child; the tag argument
		// lands on that inner child.
		hp.botonNavegacion = botonHeader("Navegacion", header, "Navegacion");
		hp.botonLogin = botonHeader("Login", header, "Untagged");
		hp.botonShare = botonHeader("Share", header, "Share");

		// The login script and its extra clip go on the inner boton; ControladorPresentacion gets
		// that inner object, while HeaderPrincipal keeps the wrapper.
		GameObject login = hp.botonLogin.transform.Find("boton").gameObject;
		login.AddComponent<ControladorLogin>();
		clip(login, "botonJugar", 0.3f);
		cp.botonLogin = login;
	}

	static GameObject botonHeader (string nombre, GameObject header, string tag) {
		// Every wrapper starts at the header's origin, with a 1 x 1 black image and a 0.7 x 0.7
		// button centered on it.
		GameObject o = objeto(nombre, header, 0, 0);
		imagen("fondoNegro", o, 0, 0, 1, 1);
		boton("boton", o, 0, 0, 0.7f, 0.7f, tag);
		return o;
	}

	static void crearApps () {
		GameObject apps = objeto("Apps", null, ControladorCamara.POSICION_APPS, 0);
		ControladorApps ca = apps.AddComponent<ControladorApps>();
		objeto("ContenedorBloquesApps", apps, 0, 0);
		// The two markers stand 7.8 units apart, from y 3.2 down to -4.6.
		ca.referenciaTop = objeto("referenciaTop", apps, 0, 3.2f);
		ca.referenciaBottom = objeto("referenciaBottom", apps, 0, -4.6f);
	}

	static void crearCategorias () {
		GameObject categorias = objeto("Categorias", null, ControladorCamara.POSICION_NIVELES, 0);
		ControladorCategorias cc = categorias.AddComponent<ControladorCategorias>();
		cc.contenedorMovible = objeto("contenedorMovible", categorias, 0, 0);
		cc.referenciaBottom = objeto("referenciaBottom", categorias, 0, -4.6f);
	}

	static void crearJuego (GameObject musica) {
		GameObject juego = objeto("Juego", null, ControladorCamara.POSICION_JUEGO, 0);
		ControladorJuego cj = juego.AddComponent<ControladorJuego>();
		clip(juego, "mostrarGUIJuego", 0.4f);
		cj.musica = musica;

		cj.header = objeto("header", juego, 0, 0);
		ControladorHeader ch = cj.header.AddComponent<ControladorHeader>();
		// The three header texts sit at x 0.1, 0.5 and 0.9 at height 0.95; the fields keep their
		// GameObjects, not the GUIText components.
		ch.puntaje = textoGUI("puntaje", cj.header, 0.1f, 0.95f).gameObject;
		ch.preguntasRealizadas = textoGUI("preguntasRealizadas", cj.header, 0.5f, 0.95f).gameObject;
		ch.contador = textoGUI("contador", cj.header, 0.9f, 0.95f).gameObject;
		ch.avisoFinTiempo = objeto("avisoFinTiempo", juego, 0, 6.5f);
		imagen("finTiempo", ch.avisoFinTiempo, 0, 0, 3, 0.8f);
		// deslizar overwrites the start with its desde value, so the notice begins at (0, 6.5,
		// -1), above the view, and its clip brings it down to y 3.
		deslizar(ch.avisoFinTiempo, "finTiempo", 0.3f, new Vector3(0, 6.5f, -1), new Vector3(0, 3, -1));

		cj.tipo = texto("tipo", juego, 0, 3.5f).gameObject;
		cj.img = imagen("img", juego, 0, 2.5f, 1, 1);
		clip(cj.img, "fadeImg", 0.3f);
		cj.cartelAccion = boton("cartelAccion", juego, 0, 0.5f, 3.5f, 2, "CartelAccion");
		crecer(cj.cartelAccion, "cartelAccionAparecer", 0.3f);
		// crecer sets no scale itself, so scale zero is set here to keep the sign hidden until its
		// grow clip runs.
		cj.cartelAccion.transform.localScale = Vector3.zero;
		objeto("Tablero", juego, 0, 1.2f).AddComponent<ControladorTablero>();
		objeto("Teclado", juego, 0, -2.4f).AddComponent<ControladorTeclado>();

		GameObject ayuda = boton("BotonAyuda", juego, 2.3f, 3.5f, 0.9f, 0.7f, "BloqueAyuda");
		texto("cantidadAyudas", ayuda, 0, -0.5f);
		ayuda.AddComponent<ControladorBloqueAyuda>();
		cj.botonSettings = boton("BotonSettings", juego, -2.3f, 3.5f, 0.7f, 0.7f);
		cj.botonSettings.AddComponent<ControladorSettings>();
		// The start matches where the button was built, so it begins in view and its clip moves it
		// up to 6.5, out of sight; both vectors have z 0.
		deslizar(cj.botonSettings, "botonSettings", 0.3f, new Vector3(-2.3f, 3.5f), new Vector3(-2.3f, 6.5f));
		GameObject banner = boton("BannerStore", juego, 0, -4.3f, 5, 0.8f, "BannerStore");
		deslizar(banner, "moverBannerStore", 0.3f, new Vector3(0, -4.3f), new Vector3(0, -6.5f));

		GameObject cartel = imagen("Cartel", juego, 0, 0.5f, 4, 2.5f, -1);
		crecer(cartel, "cartel", 0.3f);
		cartel.transform.localScale = Vector3.zero;
		clip(imagen("Mensaje", cartel, 0, 0.4f, 3, 0.8f), "mensajeRespuesta", 0.3f);
		imagen("fondoCartel", cartel, 0, -0.6f, 3.5f, 0.8f);
		cj.puntajeGanadoCartel = texto("puntajeGanado", cartel, 0, -0.6f).gameObject;

		crearStore(juego);
		crearStats(juego);
		GameObject final = pantallaEmergente("Final", juego, "mostrarFinal");
		final.AddComponent<ControladorFinal>();
		boton("BotonFinal", final, 0, -2, 2.4f, 0.9f, "BotonFinal");
		crearPausa(juego);
		// Juego's root is at x POSICION_JUEGO, so this vector names the game screen's center at z
		// -3 in world terms, not relative to Bonus.
		objeto("Bonus", juego, 0, 0).AddComponent<ControladorBonus>().posicionBonus = new Vector3(ControladorCamara.POSICION_JUEGO, 0, -3);
	}

	/// <summary>
	/// Una pantalla que espera debajo de la vista y sube a taparla con su clip.
	/// </summary>
	static GameObject pantallaEmergente (string nombre, GameObject juego, string clipEntrada) {
		// The collider is added directly, so the screen gets neither a tag nor the boton clip that
		// boton would add.
		GameObject o = imagen(nombre, juego, 0, 0, 5.6f, 8.4f);
		o.AddComponent<BoxCollider2D>();
		// At y -12 with a half height of 4.2, its top edge is at -7.8, below a view that reaches
		// down to -5; the clip lifts it to (0, 0, -1).
		deslizar(o, clipEntrada, 0.4f, new Vector3(0, -12, -1), new Vector3(0, 0, -1));
		return o;
	}

	static void crearStore (GameObject juego) {
		GameObject store = pantallaEmergente("Store", juego, "abrirStore");
		texto("saldoDisponible", store, 0, 2.5f);
		texto("mensaje", store, 0, -3.2f);
		ControladorStore cs = store.AddComponent<ControladorStore>();
		cs.textoTienda = texto("textoTienda", store, 0, 3.3f).gameObject;
		cs.texto = texto("texto", store, 0, 1.8f).gameObject;
		cs.monedasNecesarias = texto("monedasNecesarias", store, 1.2f, 0.8f);
		// The three offer buttons are also kept in ControladorStore fields; the canjear and close
		// buttons are not.
		boton("BotonCanjear", store, -1, 0.8f, 1.8f, 0.8f, "BotonCanjear");
		cs.botonMostrarVideo = boton("BotonVideo", store, 0, -0.4f, 3.6f, 0.8f, "MostrarVideo");
		cs.botonGooglePlay = boton("BotonGooglePlay", store, 0, -1.4f, 3.6f, 0.8f, "incentivoGPlay");
		cs.botonFacebook = boton("BotonFacebook", store, 0, -2.4f, 3.6f, 0.8f, "incentivoFace");
		boton("CerrarStore", store, 2.3f, 3.6f, 0.7f, 0.7f, "CerrarStore");
	}

	static void crearStats (GameObject juego) {
		GameObject stats = pantallaEmergente("Stats", juego, "pantallaStats");
		// The entry clip is reached through the Animation state of the same name, and its end
		// event is set to desbloquearLogro.
		stats.GetComponent<Animation>()["pantallaStats"].clip.eventAtEnd = "desbloquearLogro";
		texto("incentivoRate", stats, 0, -3.9f);
		stats.AddComponent<StatsHandler>();
		texto("categoriaStats", stats, 0, 3);
		texto("porcentajeCategoria", stats, 0, 2.2f);
		imagen("fondoVariableStats", imagen("fondoBlancoStats", stats, 0, 1.6f, 4, 0.3f), 0, 0, 4, 0.3f);
		texto("ps", objeto("puntajeStats", stats, 0, 0.8f), 0, 0);
		boton("botonCerrarStats", stats, 2.3f, 3.6f, 0.7f, 0.7f);
		boton("siguienteStats", stats, 0, -0.6f, 2.4f, 0.9f);
		boton("rateStats", stats, -1.5f, -1.9f, 0.9f, 0.9f);
		boton("logrosStats", stats, 0, -1.9f, 0.9f, 0.9f);
		boton("leaderboardStats", stats, 1.5f, -1.9f, 0.9f, 0.9f);
		boton("Share", stats, 0, -3, 0.9f, 0.9f);
	}

	static void crearPausa (GameObject juego) {
		GameObject pausa = pantallaEmergente("Pausa", juego, "pantallaPausa");
		string[] bloques = { "bloqueSonidos", "bloqueMusica", "bloqueVibracion", "bloqueRate", "bloqueLogros", "bloqueClasificacion", "bloqueMenu", "bloqueReiniciar" };
		for(int i = 0; i < bloques.Length; i++) {
			// i % 2 picks the column (x -1.3 or 1.3) and i / 2 picks the row, with y = 2.4 - row *
			// 1.2; i = 5, bloqueClasificacion, lands at (1.3, 0) and i = 7 at (1.3, -1.2).
			GameObject b = boton(bloques[i], pausa, i % 2 == 0 ? -1.3f : 1.3f, 2.4f - (i / 2) * 1.2f, 2.4f, 0.9f, "BloqueSettings");
			texto("Texto", b, 0, 0);
		}
		texto("Aviso", pausa, 0, -3);
		boton("botonCerrarPausa", pausa, 2.3f, 3.6f, 0.7f, 0.7f);
		// SettingsHandler is added only after all blocks, the notice and the close button exist.
		pausa.AddComponent<SettingsHandler>();
	}
}
