/*
 * Tracks every cursor ability and offers random upgrade choices. On Start it finds each subclass
 * of CursorAbility by reflection and creates one instance. It registers that instance by type name
 * both in the full set and in CanUpgradeAbilities. An ability leaves the upgradeable set on
 * reaching maxLevel. GetRandomAbilities rebuilds the pool of abilities below their maximum and
 * draws three, padding with EmptyAbility when too few remain.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class CursorAbilityManager : MonoBehaviour
{
    public Dictionary<string, CursorAbility> CanUpgradeAbilities =
        new Dictionary<string, CursorAbility>();

    private Dictionary<string, CursorAbility> cursorAbilities =
        new Dictionary<string, CursorAbility>();

    CursorController cursorController;

    private List<CursorAbility> abilityPool = new List<CursorAbility>();

    // Start is called before the first frame update
    void Start()
    {
        cursorController = GetComponent<CursorController>();

        LoadAbility();
        UpdateAbilityPool();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
        {
            // Pressing U upgrades these seven abilities once each. Every name must match a loaded
            // class, because the Dictionary indexer throws KeyNotFoundException for a missing key.
            UpgradeAbility(cursorAbilities["CursorAbility_RangUp"]);
            UpgradeAbility(cursorAbilities["CursorAbility_CircleAttackPonit"]);
            UpgradeAbility(cursorAbilities["CursorAbility_AttackAgain"]);
            UpgradeAbility(cursorAbilities["CursorAbility_ForbidSplit"]);
            UpgradeAbility(cursorAbilities["CursorAbility_Whirlpool"]);
            UpgradeAbility(cursorAbilities["CursorAbility_StabBall"]);
            UpgradeAbility(cursorAbilities["CursorAbility_SpeedDown"]);
        }
    }

    private void RandomUpgradeAbility()
    {
        System.Random r = new System.Random();
        // Next(0, 0) returns 0, so computing the index before the count check is harmless.
        int randomIndex = r.Next(0, CanUpgradeAbilities.Count);

        if (CanUpgradeAbilities.Count > 0)
        {
            string randomKey =
                new List<string>(CanUpgradeAbilities.Keys)[randomIndex];
            UpgradeAbility(CanUpgradeAbilities[randomKey]);
        }
    }

    private void LoadAbility()
    {
        Type baseType = typeof(CursorAbility);
        Assembly assembly = Assembly.GetExecutingAssembly();
        Type[] types = assembly.GetTypes();

        foreach (Type type in types)
        {
            if (type.IsSubclassOf(baseType))
            {
                // Every class deriving from CursorAbility, EmptyAbility included, is created
                // through its parameterless constructor.
                CursorAbility ability = (CursorAbility)Activator.CreateInstance(type);
                cursorAbilities.Add(type.Name, ability);
                CanUpgradeAbilities.Add(type.Name, ability);
                Debug.Log("Load Ability: " + type.Name);
            }
        }
    }

    private void UpdateAbilityPool()
    {
        abilityPool.Clear();

        foreach (CursorAbility ability in CanUpgradeAbilities.Values)
        {
            if (ability.currentLevel < ability.maxLevel)
            {
                abilityPool.Add(ability);
            }
        }

        // With two or fewer candidates, an EmptyAbility filler is added so three picks can still
        // be completed.
        if (abilityPool.Count <= 2)
        {
            CursorAbility ability = new EmptyAbility();
            abilityPool.Add(ability);
        }
    }

    public List<CursorAbility> GetRandomAbilities()
    {
        UpdateAbilityPool();

        List<CursorAbility> randomAbilities = new List<CursorAbility>();
        HashSet<CursorAbility> addedAbilities = new HashSet<CursorAbility>();

        while (randomAbilities.Count < 3)
        {
            if (abilityPool.Count > 0)
            {
                int randomIndex = UnityEngine.Random.Range(0, abilityPool.Count);
                CursorAbility ability = abilityPool[randomIndex];

                // Real abilities are accepted once each, while the filler may repeat. A pool of A,
                // B and a filler can yield A, filler, B or filler, filler, A. The loop ends
                // because the pool always offers either three distinct abilities or a filler.
                if (ability is EmptyAbility || !addedAbilities.Contains(ability))
                {
                    randomAbilities.Add(ability);
                    if (!(ability is EmptyAbility))
                    {
                        addedAbilities.Add(ability);
                    }
                }
            }
            else
            {
                randomAbilities.Add(new EmptyAbility());
            }
        }

        return randomAbilities;
    }

    public void UpgradeAbility(CursorAbility ability)
    {
        // Abilities whose type was not loaded at Start are ignored.
        if (cursorAbilities.ContainsKey(ability.GetType().Name))
        {
            ability.Upgrade(cursorController);
            if (ability.currentLevel >= ability.maxLevel)
            {
                // Once the ability is maxed, its name is removed so later pools and
                // RandomUpgradeAbility skip it.
                CanUpgradeAbilities.Remove(ability.GetType().Name);

                UpdateAbilityPool();
            }
        }
    }
}
