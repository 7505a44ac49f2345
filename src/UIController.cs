/*
 * Shows the tower's experience progress on a slider and its level as text, reached through a
 * static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro; 

public class UIController : MonoBehaviour
{
    public static UIController Instance;
    public Slider ExperienceSlider;
    public TMP_Text ExperienceText;

    /// <summary>
    /// Each Awake overwrites Instance, so the last one to wake wins.
    /// </summary>
    private void Awake()
    {
        // 单例模式
        Instance = this;
    }

    /// <summary>
    /// The slider's maximum is the current level's requirement, so its fill is the fraction of that
    /// level earned.
    /// </summary>
    public void UpdateExperience(int currentExp, int levelExp, int currentLevel)
    {
        ExperienceSlider.maxValue = levelExp;
        ExperienceSlider.value = currentExp;
        ExperienceText.text = "Level: " + currentLevel;
    }
}
