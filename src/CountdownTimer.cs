using UnityEngine;
using TMPro;

/// <summary>
/// Counts down from minutes and declares victory at zero.
/// </summary>
public class CountdownTimer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public int minutes = 5; //存活时间
    private float timeRemaining;
    private GameVictoryManager gamevictoryManager;

    private void Awake()
    {
        gamevictoryManager = FindObjectOfType<GameVictoryManager>();
    }

    void Start()
    {
        timeRemaining = minutes * 60; // 将分钟转换为秒
        UpdateTimerText();
    }

    void Update()
    {
        // timeRemaining stops at zero, so the text ends at 00:00.
        if (timeRemaining > 0)
        {
            timeRemaining = Mathf.Max(0, timeRemaining - Time.deltaTime);
            UpdateTimerText();
        }
        else
        {
            // Runs once: GameVictory stops this timer, so it cannot stop time again after a restart.
            GameVictory();
        }
    }

    void UpdateTimerText()
    {
        // 更新计时器文本，格式为 分钟:秒
        int minutes = Mathf.FloorToInt(timeRemaining / 60);
        int seconds = Mathf.FloorToInt(timeRemaining % 60);
        timerText.text = string.Format("{0:D2}:{1:D2}", minutes, seconds);
    }

    void GameVictory()
    {
        // 计时结束时的操作，例如显示游戏结束消息
        Debug.Log("GameVictory");
        Time.timeScale = 0;
        enabled = false;
        if (gamevictoryManager != null)
        {
            gamevictoryManager.ShowGameVictory(true);
        }
    }
}
