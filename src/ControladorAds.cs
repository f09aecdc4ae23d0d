/*
 * Shows a full-screen countdown before an interstitial ad, and removes itself at once when
 * GameManager.ads is off. Start stretches the fondo sprite over the camera view and parents the
 * countdown to the camera. Update counts down and, at zero, calls GameManager.admobIntersticial.
 * Two seconds later close asks GameManager to create the next interstitial and destroys the
 * countdown.
 */
using UnityEngine;

public class ControladorAds : MonoBehaviour {
	
	GameObject _fondo;
	GameObject _texto;
	string _sponsor;
	bool _mostrado;
	float _contador = 3;
	
	public string Sponsor{
		get {return _sponsor; }
		set {_sponsor = value;}
	}
	
	void Awake () {
		if(!GameManager.ads){
			Destroy(this.gameObject);
		}
		_fondo = transform.FindChild("fondo").gameObject;
		_texto = _fondo.transform.FindChild("Texto").gameObject;
	}
	
	void Start(){
		ResizeSpriteToScreen();
		transform.parent = Camera.main.transform;
		_fondo.AddComponent<BoxCollider2D>();
		_texto.renderer.sortingLayerName = "SuperGUI";
		_texto.renderer.sortingOrder = 50;
	}
	
	void Update(){
		if(!_mostrado){
			_contador -= Time.deltaTime;
			// The cast truncates, so a count that starts at 3 shows 2, then 1, and reaches 0,
			// which triggers show, once under one second is left, about two seconds in.
			int c = (int) Mathf.Clamp(_contador,0,5);
			_texto.GetComponent<TextMesh>().text = "Anuncios en "+c;
			if(c==0){
				_mostrado = true;
				_texto.GetComponent<TextMesh>().text = string.Empty;
				show();
			}
		}
	}
	
	public void show(){
		GameManager.admobIntersticial();
		Invoke("close",2);
	}
	
	void ResizeSpriteToScreen() {
	    _fondo.transform.localScale = new Vector3(1, 1, 1);
	
	    var width = _fondo.renderer.bounds.size.x;
	    var height = _fondo.renderer.bounds.size.y;
	
	    var worldScreenHeight = Camera.main.orthographicSize * 2;
	    // The visible world width is the height times the screen's aspect ratio. Dividing both
	    // sizes by the sprite's bounds at scale 1 gives factors that fill the view exactly.
	    var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
	
	    _fondo.transform.localScale = new Vector3(
	        worldScreenWidth / width,
	        worldScreenHeight / height,
	        1);
    	
		_fondo.transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL,0,-2);
	}
	
	void close(){
		StartCoroutine(GameManager.crearIntersticial());
		Destroy(this.gameObject);
	}
	
}
