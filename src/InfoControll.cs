/*
 * Moves an info panel to one of three preset heights and opens outside links: two app store pages
 * and a mail client.
 */
using UnityEngine;

public class InfoControll : MonoBehaviour 
{
    public RectTransform mySR;

    public void GoInfo(int pos)
    {
        // Any value other than 1, 2 or 3 leaves the panel where it is.
        if (pos == 1)
        {
            mySR.localPosition = new Vector3(0, -500, 0);
        }
        if (pos == 2)
        {
            mySR.localPosition = new Vector3(0, -100, 0);
        }
        if (pos == 3)
        {
            mySR.localPosition = new Vector3(0, 400, 0);
        }
    }

    public void GoFP()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.FlappyParrot");
    }

    public void GoLJ()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.Lesoryb");
    }

    public void GoMail()
    {
        Application.OpenURL("mailto: contact@studio.example");
    }
}
