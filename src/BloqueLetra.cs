/*
 * A letter tile that scales its Interno child according to estado: 1 grows it toward scale 1, -1
 * shrinks it toward 0, and 0 leaves it still. setLetraFalsa writes a letter into the child
 * TextMesh and starts the grow. animacionOcultarLetra clears the shown letter and starts the
 * shrink. The real letra is stored apart from the displayed letraFalsa and is never drawn here.
 */
using UnityEngine;

public class BloqueLetra : MonoBehaviour {

	public string letra;
	public string letraFalsa;
	public int teclaReferencia;
	
	float estado;
	GameObject interno;
	float smooth;
	TextMesh tm;
	
	void Awake () {
		letraFalsa = string.Empty;
		smooth = 5f;
		interno = transform.FindChild("Interno").gameObject;
		tm = interno.transform.FindChild("Letra").GetComponent<TextMesh>();
		GetComponent<BoxCollider2D>().enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		estado = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		if (!estado.Equals(0f)){
			if(estado.Equals(1f)){
				if(interno.transform.localScale.x<1f){
					float sx = interno.transform.localScale.x;
					// Scale rises by smooth per second: at smooth 5, a tile at scale 0 reaches 1
					// in about 0.2 s, then snaps to exactly 1 and stops.
					float s = sx + (Time.deltaTime*smooth);
					interno.transform.localScale = new Vector3(s,s,s);
				}
				else{
					interno.transform.localScale = new Vector3(1f,1f,1f);
					estado = 0f;
				}
			}
			else if(estado.Equals(-1f)){
				if(interno.transform.localScale.x>0f){
					float sx = interno.transform.localScale.x;
					float s = sx - (Time.deltaTime*smooth);
					interno.transform.localScale = new Vector3(s,s,s);
				}
				else{
					interno.transform.localScale = new Vector3(0f,0f,0f);
					estado = 0f;
				}
			}
		}
	}
	
	public void setLetra(string l){
		letra = l;
	}
	
	public void setLetraFalsa(string l){
		letraFalsa = l;
		tm.text = l;
		animacionMostrarLetra();
	}
	
	public void setTeclaReferencia(int a){
		teclaReferencia = a;
	}
	
	public void animacionMostrarLetra(){
		estado = 1f;
	}
	
	public void animacionOcultarLetra(){
		estado = -1f;
		letraFalsa = string.Empty;
	}
}
