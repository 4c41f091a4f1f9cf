/*
 * Shows the monologue entries one after another on this object's UI Text with a typewriter effect.
 * Each frame reveals one more character of the current string. Each time the secondsPerMessage
 * countdown runs out, it moves to the next entry. Once the last entry's time is up, it calls
 * FadeOut on the fader's Fadein component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvanceText : MonoBehaviour {

    private Text txt;
    public List<string> monologue;
    public float secondsPerMessage = 3;
    public GameObject fader;

    private int stringIndex = 0;
    private string stringOn;
    private int charsToShow;
    private float countdown;

    // Use this for initialization
    void Start () {
        txt = GetComponent<Text>();
        stringOn = txt.text;
        countdown = secondsPerMessage;
        charsToShow = 0;
        // Starting at -1 makes the first expiry advance to entry 0; until then the text already in
        // the component is retyped from its first character.
        stringIndex = -1;

    }
	
	// Update is called once per frame
	void Update () {
        countdown -= Time.deltaTime;
        if(countdown <= 0)
        {

            if(stringIndex < monologue.Count-1)
            {
                stringIndex++;
                stringOn = monologue[stringIndex];
                countdown = secondsPerMessage;
                charsToShow = 0;
            }
            else
            {
                // The countdown is not reset here, so FadeOut is called again on every later
                // frame.
                fader.GetComponent<Fadein>().FadeOut();
            }

        }

        if(charsToShow < stringOn.Length)
        {
            charsToShow++;
        }
        txt.text = stringOn.Substring(0, charsToShow);
        
    }
}
