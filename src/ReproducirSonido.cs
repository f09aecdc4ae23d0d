/*
 * Plays a one-shot clip at a point when sonidos equals 1.
 */
using UnityEngine;

public class ReproducirSonido {


	public static void sonido (AudioClip sonido, Vector3 posicion) {

		if(GameManager.sonidos == 1)
			AudioSource.PlayClipAtPoint(sonido, posicion);

	}
}
