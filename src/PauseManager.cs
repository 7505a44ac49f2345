/*
 * Freezes and unfreezes play when the Esc key is pressed or TogglePause is called, showing a menu
 * object and pausing the background music.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseManager : MonoBehaviour
{
    private bool isPaused = false;

    public GameObject pauseMenu;

    void Start()
    {
        // The menu starts hidden, so the game begins unpaused.
        ShowPauseMenu(false);
    }

    public void TogglePause()
    {
        if (isPaused)
        {
            ResumeGame();
        }
        else
        {
            PauseGame();
        }
    }

    private void PauseGame()
    {
        // A time scale of 0 stops scaled time, but Update still runs, so Esc can still resume the
        // game.
        Time.timeScale = 0f;
        isPaused = true;
        ShowPauseMenu(true);
        AudioManager.Instance.PauseBGM();
    }

    private void ResumeGame()
    {
        Time.timeScale = 1f;
        isPaused = false;
        ShowPauseMenu(false);
        AudioManager.Instance.ResumeBGM();
    }

    private void ShowPauseMenu(bool show)
    {
        if (pauseMenu != null)
        {
            pauseMenu.SetActive(show);
        }
    }

    void Update()
    {
        // 按键检测，Esc键切换暂停
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TogglePause();
        }
    }
}
