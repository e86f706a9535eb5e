/*
 * Staggers the main menu buttons' animations by switching each Animator on 0.4 s after the
 * previous one. Reset switches all four off and restarts the timer.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMCont : MonoBehaviour
{
    public Button play;
    public Button ladder;
    public Button exit;
    public Button settings;
    private float t;

    void Update()
    {
        t += Time.deltaTime;
        // At t = 0.5, play and ladder are animating but exit and settings are not yet.
        if (t > 0)      play.GetComponent<Animator>().enabled = true;
        if (t > 0.4f) ladder.GetComponent<Animator>().enabled = true;
        if (t > 0.8f)   exit.GetComponent<Animator>().enabled = true;
        if (t > 1.2f) settings.GetComponent<Animator>().enabled = true;
    }

    public void Reset()
    {
        play.GetComponent<Animator>().enabled = false;
        ladder.GetComponent<Animator>().enabled = false;
        exit.GetComponent<Animator>().enabled = false;
        settings.GetComponent<Animator>().enabled = false;
        // Update keeps running, so the sequence replays from the next frame.
        t = 0;
    }
}
