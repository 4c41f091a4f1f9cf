/*
 * Host-side menu handler. It stores the chosen player count and the host flag in PlayerPrefs, then
 * starts a network host on the typed port with the given player prefab and automatic player
 * creation off.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HostGame : MonoBehaviour {

    public GameObject slider;
    public GameObject portField;
    public GameObject playerPrefab;
    public NetworkManager networkController;

    public void saveSettings()
    {
        PlayerPrefs.SetInt("maxPlayers", (int)slider.GetComponent<Slider>().value);
        PlayerPrefs.SetInt("isHost", 1);
        // int.Parse throws on empty or non-numeric text, so nothing after it, including StartHost,
        // runs in that case.
        int port = int.Parse(portField.GetComponent<InputField>().text); 

        NetworkServer.Reset();
        networkController.networkAddress = "127.0.0.1";
        networkController.networkPort = port;
        networkController.playerPrefab = playerPrefab;
        networkController.autoCreatePlayer = false;
        networkController.StartHost();

        // If the network is not active right after StartHost, the host did not start.
        if(!networkController.isNetworkActive)
        {
            print("Could not start server!");
        }

    }

    public void goToLobby()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }
}
