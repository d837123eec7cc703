/*
 * Keeps the first instance alive across scene loads and destroys any later duplicate object.
 */
using UnityEngine;

public class DontDestroyOnNewScene : MonoBehaviour {

	public static DontDestroyOnNewScene Instance;
	// Use this for initialization
	void Awake () {

		if(Instance == null){
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}

		else if(Instance != this){
			Destroy(gameObject);
			}
		}

	}
