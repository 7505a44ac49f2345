/*
 * Base for upgradeable cursor abilities: it holds level counters and an icon, and each ability
 * overrides Upgrade using the CursorController.
 */
using UnityEngine;

public class CursorAbility
{
    //象征着数值增加了，是由于游戏里
    public int currentLevel;
    public int maxLevel;
    public Sprite abilityImage;

    public virtual void Upgrade(CursorController cursorController)
    {
        Debug.Log("Upgrade");
    }

    public void LoadAbilityImage(string abilityName)
    {
        abilityImage = Resources.Load<Sprite>("Abilities/" + abilityName);
    }
}
