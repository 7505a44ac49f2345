using UnityEngine;

/// <summary>
/// Experience channel: bubbles and buttons add, Tower listens and keeps the total.
/// </summary>
public class ExperienceManager
{
    private static ExperienceManager instance;
    public delegate void ExperienceChangeHandler(int amount);
    public event ExperienceChangeHandler OnExperienceChange;

    private ExperienceManager()
    {
    }

    public static ExperienceManager Instance => instance ??= new ExperienceManager();

    public void AddExperience(int amount)
    {
        OnExperienceChange?.Invoke(amount);
    }
}
