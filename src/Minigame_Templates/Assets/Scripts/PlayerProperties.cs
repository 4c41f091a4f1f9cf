using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerProperties : MonoBehaviour
{
    public bool lost;
    public GameObject loseText;

    // Use this for initialization
    void Start()
    {
        lost = false;
    }

    // Update is called once per frame
    void Update()
    {
        //for testing
        if (Input.GetKeyDown("r"))
        {
            // R reloads scene 0 at any time, whether or not the player has lost.
            SceneManager.LoadScene(0);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Any trigger tagged Obstacle marks the player lost and shows loseText, which must be
        // assigned.
        if (other.CompareTag("Obstacle"))
        {
            lost = true;
            loseText.SetActive(true);
        }
    }
}
