using UnityEngine;

/// <summary>
/// Holds public per-category fields that other scripts fill in; it has no behavior.
/// </summary>
public class BloqueCategoria : MonoBehaviour {

	public string id;
	public string nombre;
	public string puntaje;
	public int i;
	public int habilitada;
}
