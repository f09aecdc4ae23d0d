/*
 * Keeps the first instance in a static field, exposing two clips.
 */
using UnityEngine;

public class Sounds : MonoBehaviour {

	public static Sounds instancia = null;

	public AudioClip sonidoGenerico, sonidoAnimacion;

	void Awake () {
		
		if(instancia == null)
			instancia = this;

	}

}
