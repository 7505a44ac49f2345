/*
 * Holds the tower's health and level. It subscribes in OnEnable to the experience and health
 * events of the two manager singletons. Experience thresholds come from a CSV in StreamingAssets.
 * Each threshold crossed raises the level, offers random cursor abilities and freezes time. Health
 * at or below zero shows the game-over screen, also with time frozen.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Tower : MonoBehaviour
{
    [SerializeField] private int currentHealth;
    [SerializeField] private int maxHealth;
    [SerializeField] private int currentExperience;
    [SerializeField] private int currentLevel;
    [SerializeField] private int maxLevel;
    [SerializeField] private Image healthBar;
    private List<int> requiredExperiencePerLevel;
    private CursorAbilityManager abilityManager;
    private AbilityUIManager abilityUIManager;
    private GameOverManager gameoverManager;

    private void Awake()
    {   
        // 加载CSV文件数据
        requiredExperiencePerLevel = new List<int>();
        abilityManager = FindObjectOfType<CursorAbilityManager>();
        abilityUIManager = FindObjectOfType<AbilityUIManager>();
        gameoverManager = FindObjectOfType<GameOverManager>();
        // The list must be filled here, before any experience event arrives, because
        // HandleExperienceChange indexes it by currentLevel.
        LoadExperienceData("ExperienceRequired.csv");
    }

    /// <summary>
    /// For example, with thresholds [10,20], level 0 and 8 stored, adding 5 gives 13; that is at
    /// least 10, so 3 remains and the level becomes 1. Since 3 is below 20 the loop stops, and the
    /// UI shows 3 of 20. A large gain can cross several levels in one call.
    /// </summary>
    public void HandleExperienceChange(int newExperience)
    {
        // 添加当前经验值
        currentExperience += newExperience;
        // 检查是否升级
        while (currentExperience >= requiredExperiencePerLevel[currentLevel])
        {
            currentExperience -= requiredExperiencePerLevel[currentLevel];
            LevelUp();
        }

        // UI跟随变化
        UIController.Instance.UpdateExperience(currentExperience, requiredExperiencePerLevel[currentLevel], currentLevel);
    }

    public void HandleHealthChange(int HealthChange)
    {
        // 处理生命值变化的逻辑
        currentHealth += HealthChange;
        // The bar fraction is current over max, e.g. 30 of 100 fills 0.3.
        healthBar.fillAmount = (float)currentHealth / maxHealth;
        if(currentHealth > maxHealth)
        {
            currentHealth = maxHealth;
        }
        else if(currentHealth <= 0)
        {
            // Health is floored at 0 before the game-over screen is shown.
            currentHealth = 0;
            GameOver();
        }
    }

    private void GameOver()
    {
        Debug.Log("GameOver");
        // Time stops so nothing moves behind the game-over screen.
        Time.timeScale = 0f;

        if (gameoverManager != null)
        {
            gameoverManager.ShowGameOver(true);
        }
    }

    private void OnEnable()
    {
        // 监听经验变化事件
        if (ExperienceManager.Instance != null)
        {
            // Subscribing in OnEnable and unsubscribing in OnDisable stops a disabled tower from
            // receiving events.
            ExperienceManager.Instance.OnExperienceChange += HandleExperienceChange;
        }
        else
        {
            Debug.LogError("ExperienceManager not found in the scene.");
        }

        if (HealthManager.Instance != null)
        {
            HealthManager.Instance.OnHealthChange += HandleHealthChange;
        }
        else
        {
            Debug.LogError("HealthManager not found in the scene.");
        }
    }

    private void OnDisable()
    {
        // 取消监听经验变化事件
        ExperienceManager.Instance.OnExperienceChange -= HandleExperienceChange;
        HealthManager.Instance.OnHealthChange -= HandleHealthChange;
    }

    // 升级
    private void LevelUp()
    {
        // At the top level the index stays at maxLevel-1, but LevelUp still offers abilities each
        // time it runs.
        currentLevel++;
        if (currentLevel >= maxLevel)
        {
            // 达到最大等级
            currentLevel = maxLevel - 1;
        }

        ShowRandomAbilities();
    }

    // 随机展示能力
    private void ShowRandomAbilities()
    {
        // 能力挑选显示UI
        List<CursorAbility> randomAbilities = abilityManager.GetRandomAbilities();
        // The abilities UI is shown before time is frozen; resuming time is left to other code.
        abilityUIManager.DisplayRandomAbilities(randomAbilities);

        // 暂停游戏
        Time.timeScale = 0f;
    }

    // 加载CSV文件数据
    private void LoadExperienceData(string fileName)
    {
        // 加载CSV文件数据
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);

        // 检查文件是否存在
        if (File.Exists(filePath))
        {   
            // Each line is expected to hold a level number and its required experience, separated
            // by a comma.
            string[] lines = File.ReadAllLines(filePath);
            foreach (string line in lines)
            {
                // Lines starting with the text Level are treated as the header and skipped.
                if (string.IsNullOrWhiteSpace(line) || line.StartsWith("Level"))
                    continue; // 跳过空行和表头行

                string[] parts = line.Split(',');
                // Lines that do not split into exactly two fields are ignored, but int.Parse
                // throws on a non-numeric field.
                if (parts.Length == 2)
                {
                    int level = int.Parse(parts[0]);
                    int experience = int.Parse(parts[1]);

                    // 确保数组长度足够
                    while (requiredExperiencePerLevel.Count < level)
                    {
                        // Level numbers are one-based; gaps are padded with 0, so rows 1 and 3
                        // alone give [x,0,y].
                        requiredExperiencePerLevel.Add(0);
                    }

                    // Level 1 is stored at index 0, which matches currentLevel 0.
                    requiredExperiencePerLevel[level - 1] = experience;
                }
            }
        }
        else
        {
            // With no file the list stays empty, and the first experience event then indexes an
            // empty list.
            Debug.LogError("CSV file not found at path: " + filePath);
        }
    }
}
