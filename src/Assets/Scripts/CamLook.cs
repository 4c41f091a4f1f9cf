/*
 * Mouse-look for a camera that is a child of a player object. Horizontal mouse movement turns the
 * parent player about its up axis, and vertical movement pitches this camera. The Pause axis opens
 * the pause menu and frees the cursor. Cameras under players that are not the local player destroy
 * themselves in Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamLook : MonoBehaviour {

    public float sensitivity = 5f;
    public GameObject pauseMenu;

    private GameObject player;
    private Vector2 ml;

    // Use this for initialization
    void Start()
    {
        player = transform.parent.gameObject;
        if(!player.GetComponent<CharacterMove>().isMe())
        {
            // This is a camera from another player - delete it.
            Destroy(this.gameObject);
        }

        // Yaw starts from the current heading and pitch starts level.
        ml = new Vector2(transform.rotation.eulerAngles.y, 0);
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 a = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
        a *= sensitivity;
        ml += a;

        // Clamping below 90 stops the view from tipping past straight up or down and flipping.
        ml.y = Mathf.Clamp(ml.y, -89, 89);
        transform.localRotation = Quaternion.AngleAxis(-ml.y, Vector3.right);
        player.transform.localRotation = Quaternion.AngleAxis(ml.x, player.transform.up);

        if (Input.GetAxis("Pause") == 1)
        {
            pauseMenu.SetActive(true);
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

    }

    public void setLookDir(Quaternion q)
    {
        // Only the yaw of q is kept; pitch is reset to level.
        ml = new Vector2(q.eulerAngles.y, 0);
    }

    public void updateSensitivity(float s)
    {
        sensitivity = s;
    }
}
