/*
 * Keeps a single persistent Win32WindowManager. The first one to Awake becomes the instance and
 * survives scene loads, and later copies destroy their GameObject. Instance looks one up in the
 * scene if none is registered yet.
 */
using UnityEngine;

public class Win32WindowManager : MonoBehaviour {

	private static Win32WindowManager _instance;
	
	public static Win32WindowManager Instance {
	  get {
	    if(_instance == null) {
		  _instance = FindObjectOfType<Win32WindowManager>();
		  DontDestroyOnLoad(_instance.gameObject);
	    }
	    return _instance;
	  }
	}

	private void Awake() {
		if(_instance == null) {
		  _instance = this;
		  DontDestroyOnLoad(this); 
		} else {
		  if(this != _instance){
		    Destroy(this.gameObject);
		  }
		}
	}
}
