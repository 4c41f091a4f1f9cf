/*
 * On start, passes its own GameObject to NetworkControl.SpawnObject.
 */
using UnityEngine;
using UnityEngine.Networking;

public class LoadObject : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
        nC.SpawnObject(this.gameObject);
    }
}
