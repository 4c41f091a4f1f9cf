/*
 * Client-side menu handler. It records in PlayerPrefs that this instance is not the host, then
 * starts a network client to the typed address and port. Loading the lobby is separate from
 * connecting.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JoinGame : MonoBehaviour {

    public GameObject ipField;
    public GameObject portField;

    public void connectToServer()
    {
        PlayerPrefs.SetInt("isHost", 0);
        string ip = ipField.GetComponent<InputField>().text;
        // A non-numeric port throws here, before any network settings are changed.
        int port = int.Parse(portField.GetComponent<InputField>().text);

        NetworkManager.singleton.networkAddress = ip;
        NetworkManager.singleton.networkPort = port;
        NetworkManager.singleton.StartClient();
    }

    public void goToLobby()
    {
        SceneManager.LoadScene(1);
    }

    void OnConnectedToServer()
    {
        // Loads the lobby scene when this connection callback is invoked.
        goToLobby();
    }

    void OnFailedToConnect()
    {
        print("Could not connect!");
    }
}
