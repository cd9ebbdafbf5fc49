/*
 * Keeps this game object alive across later scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{



	
	private void Start(){
        Object.DontDestroyOnLoad(gameObject);
	}

}
