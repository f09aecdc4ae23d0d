using UnityEngine;

/// <summary>
/// Holds an answer's text; its Start and Update do nothing.
/// </summary>
public class BloqueRespuesta : MonoBehaviour {
	
	public string textoRespuesta;
	
	void Start(){
	}
	
	void Update(){
	}
}
