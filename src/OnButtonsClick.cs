/*
 * Logs a click, then loads the scene whose name the caller passes in.
 */
using UnityEngine;

public class OnButtonsClick : MonoBehaviour
{
    public void LoadScene(string s)
    {
        Debug.Log("click");
        Application.LoadLevel(s);
    }
}
