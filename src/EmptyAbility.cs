/*
 * A filler choice with maxLevel 0 that shows the "Empty" image; its Upgrade only logs.
 */
using UnityEngine;

public class EmptyAbility : CursorAbility
{
	public EmptyAbility()
    {
        maxLevel = 0;
        currentLevel = 0;
        LoadAbilityImage("Empty");
    }

    public override void Upgrade(CursorController cursorController)
    {
        Debug.Log("eeeeeempty");
    }
}
