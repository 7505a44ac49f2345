/*
 * Quits the application when ExitGame is called; in the Unity Editor the call does nothing.
 */
using UnityEngine;

public class ExitManager : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
