/*
 * Fades this object's Image from opaque to clear at fadeSpeed per frame. After FadeOut is called,
 * it fades back to opaque and then calls NetworkControl.NextGame once.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Fadein : MonoBehaviour {

    Image img;
    public float fadeSpeed = 0.025f;

    bool fadingIn;

    float imgAlpha = 1;
    bool changed;

	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
        fadingIn = true;
        changed = false;
	}
	
	// Update is called once per frame
	void Update () {
        Color c = img.color;
        // The alpha is applied before stepping, so each value is shown one frame after it is set.
        c.a = imgAlpha;
        img.color = c;
        if(imgAlpha > 0 && fadingIn)
        {
            imgAlpha -= fadeSpeed;
        }
        else if(imgAlpha < 1 && !fadingIn)
        {
            imgAlpha += fadeSpeed;
        }
        else if (imgAlpha >= 1 && !fadingIn && !changed) {
            NetworkControl nC = NetworkManager.singleton.GetComponent<NetworkControl>();
            nC.NextGame();
            // changed keeps NextGame from being called on every later frame once fully opaque.
            changed = true;
        }
	}

    public void FadeOut()
    {
        fadingIn = false;
    }
}
