/*
 * Forwards text update, skip and sound calls to the first Map.ComicsWindow found, searching the
 * scene on every call.
 */
using UnityEngine;

public class Comics : MonoBehaviour
{
    public void UpdateText()
    {
        FindObjectOfType<Map.ComicsWindow>().UpdateText();
    }

    public void Close()
    {
        FindObjectOfType<Map.ComicsWindow>().Skip();
    }

    public void PlaySound()
    {
        FindObjectOfType<Map.ComicsWindow>().PlaySound();
    }
}
