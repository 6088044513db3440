/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad (gameObject);	
	}
}
