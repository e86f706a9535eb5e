/*
 * Holds score, name and avatar UI references and hides its own object through Disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadInfo : MonoBehaviour {

    public Text score;
    public Text playerName;
    public RawImage avatar;


    public void Disable()
    {
        gameObject.SetActive(false);
    }

}
