using UnityEngine;

public class DeleteAfter : MonoBehaviour {

    /// <summary>
    /// Seconds before this object destroys itself; zero or less destroys it on the first frame.
    /// </summary>
    public float lifeTime = 3;
    private float countdown;

	// Use this for initialization
	void Start () {
        countdown = lifeTime;
	}
	
	// Update is called once per frame
	void Update () {
        countdown -= Time.deltaTime;
        if(countdown <= 0)
        {
            Destroy(this.gameObject);
        }
	}
}
