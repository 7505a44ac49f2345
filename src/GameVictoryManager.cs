/*
 * Hides the victory object on start; ShowGameVictory toggles it and skips an unassigned reference.
 */
using UnityEngine;

public class GameVictoryManager : MonoBehaviour
{
    public GameObject GameVictory;
    private void Start()
    {
        ShowGameVictory(false);
    }
   
    public void ShowGameVictory(bool show)
    {
        if (GameVictory != null)
        {
            GameVictory.SetActive(show);
        }
    }
}
