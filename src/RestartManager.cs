/*
 * Reloads the active scene, resets the time scale to 1 and restarts background track "bgm1".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RestartManager : MonoBehaviour
{
    public void RestartGame()
    {
        // 重新加载当前场景
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

        // 重置游戏状态
        Time.timeScale = 1f; // 确保游戏速度恢复正常


        AudioManager.Instance.RestartBGM("bgm1");
    }
}
