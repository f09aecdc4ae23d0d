/*
 * Holds one inspector-set integer, numeroTecla, on a scene object.
 */
using UnityEngine;

public class TeclaHandler : MonoBehaviour {

	public int numeroTecla;
}
