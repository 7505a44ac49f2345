/*
 * Hides the game-over object on start; ShowGameOver toggles it and skips an unassigned reference.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    public GameObject GameOver;
    private void Start()
    {
        ShowGameOver(false);
    }
   
    public void ShowGameOver(bool show)
    {
        if (GameOver != null)
        {
            GameOver.SetActive(show);
        }
    }
}
