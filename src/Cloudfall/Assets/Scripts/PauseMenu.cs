/*
 * Holds the pause-menu button actions: quit the application, stop host and client networking and
 * load scene 0, or hide the menu canvas and relock the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class PauseMenu : MonoBehaviour
{
    public GameObject canv;

    public void QuitToDesktop()
    {
        Application.Quit();
    }

    public void QuitToMenu()
    {
        NetworkManager.singleton.StopHost();
        NetworkManager.singleton.StopClient();
        SceneManager.LoadScene(0);
    }

    public void Resume()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        canv.SetActive(false);

    }
}
