/*
 * Lazily creates one shared instance that forwards each health-change amount to its event
 * subscribers, keeping no health total itself.
 */
using UnityEngine;
using UnityEngine.Events;


public class HealthManager {
    private static HealthManager instance;
    public delegate void HealthChangeHandler(int amount);
    public event HealthChangeHandler OnHealthChange;

    private HealthManager() {
    }

    public static HealthManager Instance
    {
        get {
            if (instance == null)
            {
                instance = new HealthManager();
            }
            return instance;
        }
    }

    public void AddHealth(int amount)
    {
        // With no subscribers, the call does nothing.
        OnHealthChange?.Invoke(amount);
    }
}
