/*
 * Turns off this object's renderer in Awake, so it is hidden from its first frame.
 */
using UnityEngine;

public class HideOnSpawn : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        GetComponent<Renderer>().enabled = false;
        GetComponent<MeshRenderer>().enabled = false;
    }
    
}
