/*
 * Shows the app version, prefixed with "build", in this GameObject's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionControl : MonoBehaviour {

	
	void Start () {
        GetComponent<Text>().text = "build " + Application.version;
	}
	
	
}
