/*
 * Stores the scene name that CharacterMove switches to when the player enters a SceneChanger
 * trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugGoToScene : MonoBehaviour {

    public string sceneName;

}
