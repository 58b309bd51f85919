/*
 * Opens the serialized URL with Application.OpenURL when openURL is invoked.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    [SerializeField] private string URL;

    public void openURL()
    {
        Application.OpenURL(URL);
    }
}
