using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Piezas con las que se arman las escenas y los prefabs: objetos, imagenes en blanco, textos, botones y
/// clips. Los sprites y sonidos que nadie asigna quedan como marcadores con el nombre de su campo.
/// </summary>
public static class Armado {

	public static GameObject objeto (string nombre, GameObject padre, float x, float y, float z = 0) {
		GameObject o = new GameObject(nombre);
		if(padre != null) {
			o.transform.parent = padre.transform;
		}
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	public static Sprite sprite (string nombre, float ancho, float alto) {
		Texture2D t = new Texture2D((int)(ancho * 100), (int)(alto * 100));
		t.name = nombre;
		return Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero, 100);
	}

	public static GameObject imagen (string nombre, GameObject padre, float x, float y, float ancho, float alto, float z = 0) {
		GameObject o = objeto(nombre, padre, x, y, z);
		o.AddComponent<SpriteRenderer>().sprite = sprite(nombre, ancho, alto);
		return o;
	}

	/// <summary>
	/// Una imagen que se puede tocar, con su clip "boton".
	/// </summary>
	public static GameObject boton (string nombre, GameObject padre, float x, float y, float ancho, float alto, string tag = "Untagged", float z = 0) {
		GameObject o = imagen(nombre, padre, x, y, ancho, alto, z);
		o.AddComponent<BoxCollider2D>();
		o.tag = tag;
		clip(o, "boton", 0.15f);
		return o;
	}

	public static TextMesh texto (string nombre, GameObject padre, float x, float y, string valor = "") {
		TextMesh t = objeto(nombre, padre, x, y).AddComponent<TextMesh>();
		t.text = valor;
		t.fontSize = 40;
		return t;
	}

	public static GUIText textoGUI (string nombre, GameObject padre, float x, float y) {
		GUIText t = objeto(nombre, padre, x, y).AddComponent<GUIText>();
		t.fontSize = 40;
		return t;
	}

	public static AnimationClip clip (GameObject o, string nombre, float duracion) {
		Animation a = o.GetComponent<Animation>() ?? o.AddComponent<Animation>();
		AnimationClip c = new AnimationClip(nombre, duracion);
		a.AddClip(c, nombre);
		return c;
	}

	/// <summary>
	/// Clip que lleva el objeto de escala 0 a escala 1: asi crecen los popups.
	/// </summary>
	public static AnimationClip crecer (GameObject o, string nombre, float duracion) {
		AnimationClip c = clip(o, nombre, duracion);
		c.fromScale = Vector3.zero;
		c.toScale = Vector3.one;
		return c;
	}

	/// <summary>
	/// Clip que desliza el objeto de una posicion local a otra: asi entran y salen las pantallas.
	/// </summary>
	public static AnimationClip deslizar (GameObject o, string nombre, float duracion, Vector3 desde, Vector3 hasta) {
		AnimationClip c = clip(o, nombre, duracion);
		c.fromPosition = desde;
		c.toPosition = hasta;
		o.transform.localPosition = desde;
		return c;
	}

	/// <summary>
	/// Da a cada campo de sprite o sonido sin asignar un marcador en blanco con el nombre del campo.
	/// </summary>
	public static void rellenar (GameObject raiz) {
		foreach(MonoBehaviour mb in raiz.GetComponentsInChildren<MonoBehaviour>(true)) {
			foreach(FieldInfo f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				if(f.FieldType == typeof(Sprite) && f.GetValue(mb) == null) {
					f.SetValue(mb, sprite(f.Name, 1, 1));
				} else if(f.FieldType == typeof(AudioClip) && f.GetValue(mb) == null) {
					f.SetValue(mb, AudioClip.Create(f.Name, 1, 1, 44100, false));
				} else if(f.FieldType == typeof(Sprite[]) || f.FieldType == typeof(AudioClip[])) {
					Array arreglo = (Array)f.GetValue(mb);
					for(int i = 0; i < arreglo.Length; i++) {
						if(arreglo.GetValue(i) == null) {
							arreglo.SetValue(f.FieldType == typeof(Sprite[]) ? (object)sprite(f.Name + i, 1, 1) : AudioClip.Create(f.Name + i, 1, 1, 44100, false), i);
						}
					}
				}
			}
		}
	}
}
