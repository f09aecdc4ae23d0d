/*
 * Registers each prefab name with the engine together with a function that builds it. Right after
 * registering, it loads that name through Resources.Load and runs rellenar on the result, so empty
 * sprite and sound fields of its scripts get placeholders. Each builder makes a parentless root
 * and hangs named children under it with Armado's helpers, and the pop-ups get a crecer clip that
 * grows them from scale zero. fondo and bonus take arguments, so through a lambda one builder
 * serves two names.
 */
using UnityEngine;
using UnityEngine.UI;
using static Armado;

/// <summary>
/// Los prefabs que los scripts cargan por nombre con Resources.Load, cada uno con lo que su script busca.
/// </summary>
public static class Prefabs {

	public static void registrar () {
		agregar("Tecla", tecla);
		agregar("BloqueLetra", bloqueLetra);
		agregar("BloqueCategoria", bloqueCategoria);
		agregar("Pantalla", pantalla);
		agregar("BloqueApp", bloqueApp);
		// fondoNegro gets destruir as its start event as well; fondoBlanco passes null, so it has
		// no start event.
		agregar("fondoNegro", () => fondo("fondoNegro", "FondoNegro", typeof(FondoNegro), "destruir"));
		agregar("fondoBlanco", () => fondo("fondoBlanco", "FondoBlanco", typeof(FondoBlanco), null));
		agregar("Fondo", () => imagen("Fondo", null, 0, 0, 1, 1));
		agregar("CargandoGrande", () => imagen("CargandoGrande", null, 0, 0, 1, 1));
		agregar("Error", error);
		agregar("ads", ads);
		agregar("Informacion", informacion);
		agregar("regalo", regalo);
		agregar("Aviso", aviso);
		agregar("PopupSalir", popupSalir);
		agregar("PopupLogin", popupLogin);
		agregar("popupReiniciar", popupReiniciar);
		agregar("Bonus", () => bonus("simple"));
		agregar("BonusMega", () => bonus("mega"));
	}

	static void agregar (string nombre, System.Func<GameObject> crear) {
		Engine.RegisterPrefab(nombre, crear);
		// The load comes after RegisterPrefab so that the name is known; rellenar then works on
		// whatever object the load returns.
		rellenar((GameObject)Resources.Load(nombre));
	}

	static GameObject tecla () {
		GameObject o = boton("Tecla", null, 0, 0, 1, 1, "Tecla");
		o.AddComponent<TeclaHandler>();
		clip(o, "tecla", 0.15f);
		texto("Letra", o, 0, 0);
		return o;
	}

	/// <summary>
	/// Su parte interna arranca en escala 0: BloqueLetra la hace crecer al mostrar la letra.
	/// </summary>
	static GameObject bloqueLetra () {
		GameObject o = boton("BloqueLetra", null, 0, 0, 1, 1, "BloqueLetra");
		GameObject interno = objeto("Interno", o, 0, 0);
		// Interno starts at scale zero, and the error clip and Letra text sit on it rather than on
		// the touchable root.
		interno.transform.localScale = Vector3.zero;
		clip(interno, "error", 0.3f);
		texto("Letra", interno, 0, 0);
		o.AddComponent<BloqueLetra>();
		return o;
	}

	/// <summary>
	/// El fondo que se toca queda detras del header (z 2), que se toca aunque la lista pase por debajo.
	/// </summary>
	static GameObject bloqueCategoria () {
		GameObject o = objeto("BloqueCategoria", null, 0, 0);
		clip(o, "bloqueCategoria", 0.3f);
		clip(o, "boton", 0.15f);
		GameObject contenedor = objeto("Contenedor", o, 0, 0);
		// Only FondoCategoria, at z 2, gets a collider and the BloqueCategoria tag; the two clips
		// sit on the root.
		GameObject fondoCategoria = imagen("FondoCategoria", contenedor, 0, 0, 5.6f, 1.3f, 2);
		fondoCategoria.AddComponent<BoxCollider2D>();
		fondoCategoria.tag = "BloqueCategoria";
		texto("Nombre", contenedor, 0, 0.3f);
		texto("porcentajeCategoria", contenedor, 2, -0.3f);
		imagen("fondoVariableStats", imagen("fondoBlancoStats", contenedor, -0.5f, -0.3f, 3, 0.2f), 0, 0, 3, 0.2f);
		imagen("Estado", contenedor, -2.4f, 0, 0.5f, 0.5f);
		imagen("Estado2", contenedor, 2.4f, 0, 0.5f, 0.5f);
		// Candado shares the spot at x 2.4 with Estado2.
		imagen("Candado", contenedor, 2.4f, 0, 0.5f, 0.5f);
		return o;
	}

	static GameObject pantalla () {
		GameObject o = objeto("Pantalla", null, 0, 0);
		BloquePantalla bp = o.AddComponent<BloquePantalla>();
		bp.fondo = boton("Fondo", o, 0, 0, 1, 1, "BloquePantalla");
		// candado and tic share one spot; numero keeps the text's GameObject.
		bp.candado = imagen("candado", o, 0.3f, -0.3f, 0.3f, 0.3f);
		bp.tic = imagen("tic", o, 0.3f, -0.3f, 0.3f, 0.3f);
		bp.numero = texto("numero", o, 0, 0).gameObject;
		return o;
	}

	static GameObject bloqueApp () {
		GameObject o = objeto("BloqueApp", null, 0, 0);
		clip(o, "bloqueApp", 0.3f);
		GameObject contenedor = objeto("Container", o, 0, 0);
		// As in BloqueCategoria, the touchable backdrop sits at z 2 inside a Container child.
		boton("fondo", contenedor, 0, 0, 5.6f, 1.2f, "BloqueApp", 2);
		texto("nombreApp", contenedor, 0.5f, 0.25f);
		texto("comentarioApp", contenedor, 0.5f, -0.25f);
		imagen("imagen", contenedor, -2.2f, 0, 0.9f, 0.9f);
		return o;
	}

	/// <summary>
	/// Los fondos negro y blanco: su clip termina en el evento que los destruye (el negro en ambos
	/// extremos, porque se cierra tocandolo al reves).
	/// </summary>
	static GameObject fondo (string nombre, string tag, System.Type script, string eventoAlInicio) {
		GameObject o = imagen(nombre, null, 0, 0, 1, 1);
		o.tag = tag;
		o.AddComponent(script);
		AnimationClip c = clip(o, nombre, 0.3f);
		// The clip is named after the prefab; for fondoBlanco eventoAlInicio is null, so only the
		// end event is set.
		c.eventAtEnd = "destruir";
		c.eventAtStart = eventoAlInicio;
		return o;
	}

	static GameObject error () {
		GameObject o = imagen("Error", null, 0, 0, 5, 3);
		crecer(o, "popupError", 0.3f);
		texto("texto", o, 0, 0.5f);
		// The close button at z -1 stands in front of the 5 x 3 panel.
		boton("CerrarError", o, 0, -0.8f, 1.8f, 0.7f, "CerrarError", -1);
		o.AddComponent<ErrorHandler>();
		return o;
	}

	static GameObject ads () {
		GameObject o = objeto("ads", null, 0, 0);
		texto("Texto", imagen("fondo", o, 0, 0, 1, 1), 0, 0);
		o.AddComponent<ControladorAds>();
		return o;
	}

	static GameObject informacion () {
		GameObject o = objeto("Informacion", null, 0, 0);
		o.tag = "Informacion";
		crecer(o, "informacion", 0.3f);
		// crecer set this clip to grow from 0 to 1; swapping the scales makes Informacion shrink
		// from 1 to 0 instead.
		AnimationClip c = o.animation["informacion"].clip;
		c.fromScale = Vector3.one;
		c.toScale = Vector3.zero;
		// A UI Text under a Canvas child, unlike the TextMesh texts elsewhere.
		objeto("Text", objeto("Canvas", o, 0, -1.6f), 0, 0).AddComponent<Text>();
		imagen("Main", o, 0, -1.6f, 5, 1);
		boton("Link", o, 0, -2.5f, 2.4f, 0.6f, "Untagged", -1);
		o.AddComponent<Informacion>();
		return o;
	}

	static GameObject regalo () {
		GameObject o = objeto("regalo", null, 0, 0);
		crecer(o, "regalo", 0.3f);
		boton("regalo", o, 0, 0, 3, 3);
		o.AddComponent<Regalo>();
		return o;
	}

	static GameObject aviso () {
		GameObject o = imagen("Aviso", null, 0, 0, 5, 6, -2);
		crecer(o, "aviso", 0.3f);
		string[] botones = { "BotonCerrar", "BotonContinuar", "BotonSalir", "Contacto" };
		// x and y run parallel to botones: i = 0, BotonCerrar, is a 0.7 square at (2, 2.5), and
		// BotonSalir and Contacto sit side by side at y 0.5, 1.2 to each side.
		float[] x = { 2, 0, -1.2f, 1.2f };
		float[] y = { 2.5f, 1.5f, 0.5f, 0.5f };
		for(int i = 0; i < botones.Length; i++) {
			boton(botones[i], o, x[i], y[i], i == 0 ? 0.7f : 1.8f, 0.7f).layer = LayerMask.NameToLayer("Aviso");
		}
		o.AddComponent<Aviso>();
		return o;
	}

	static GameObject popupSalir () {
		GameObject o = imagen("PopupSalir", null, 0, 0, 5, 3);
		crecer(o, "popupSalir", 0.3f);
		boton("botonContinuar", o, -1.2f, -0.7f, 1.8f, 0.7f);
		boton("botonSalir", o, 1.2f, -0.7f, 1.8f, 0.7f);
		o.AddComponent<ControladorPopupSalir>();
		return o;
	}

	static GameObject popupLogin () {
		GameObject o = imagen("PopupLogin", null, 0, 0, 5, 3);
		crecer(o, "popupLogin", 0.3f);
		boton("Fondo", o, 0, 0.3f, 3, 0.8f, "PopupLogin");
		boton("Saltar", o, 0, -0.9f, 1.8f, 0.6f, "PopupLogin");
		o.AddComponent<PopupLogin>();
		return o;
	}

	static GameObject popupReiniciar () {
		GameObject o = imagen("popupReiniciar", null, 0, 0, 5, 3);
		crecer(o, "popupReiniciar", 0.3f);
		PopupReiniciar pr = o.AddComponent<PopupReiniciar>();
		// textos keeps titulo, pregunta and aviso in that order, at indices 0 to 2.
		pr.textos = new TextMesh[] { texto("titulo", o, 0, 1), texto("pregunta", o, 0, 0.4f), texto("aviso", o, 0, -0.1f) };
		// Cancelar carries the PopupSalir tag, and Reiniciar the Reiniciar tag.
		boton("Cancelar", o, -1.2f, -0.9f, 1.8f, 0.7f, "PopupSalir");
		boton("Reiniciar", o, 1.2f, -0.9f, 1.8f, 0.7f, "Reiniciar");
		return o;
	}

	static GameObject bonus (string tipo) {
		// Any tipo other than "simple" names the root BonusMega; the tipo string also goes to
		// BonusHandler.
		GameObject o = objeto(tipo == "simple" ? "Bonus" : "BonusMega", null, 0, 0);
		crecer(o, "bonus", 0.3f);
		texto("cantidadBonus", o, 0, 0.3f);
		texto("cantidadPuntaje", o, 0, -0.3f);
		o.AddComponent<BonusHandler>().tipo = tipo;
		return o;
	}
}
