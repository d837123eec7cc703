using UnityEngine;
using UnityEngine.UI;

public class CanvasSetting : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Needs a Canvas on this object; Camera.main is null when no camera is tagged MainCamera.
		this.GetComponent<Canvas> ().worldCamera = Camera.main;
	}
}
