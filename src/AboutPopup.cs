/*
 * Opens an external contact page in the browser when Contact is called.
 */
using UnityEngine;

public class AboutPopup : MonoBehaviour
{

    public void Contact()
    {
        Application.OpenURL("https://www.facebook.com/examplegamepage/");
    }
}
