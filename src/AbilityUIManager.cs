/*
 * Shows a three-choice ability menu and turns a click into an upgrade through the
 * CursorAbilityManager on the same GameObject. DisplayRandomAbilities fills the three image slots
 * and opens the menu. A click upgrades the chosen ability, hides the menu and sets Time.timeScale
 * back to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AbilityUIManager : MonoBehaviour
{
	public Image ability1;
	public Image ability2;
	public Image ability3;

	public Button abilityButton1;
	public Button abilityButton2;
	public Button abilityButton3;

	List<CursorAbility> randomAbilities = new List<CursorAbility>();

    CursorAbility ability1Data;
    CursorAbility ability2Data;
    CursorAbility ability3Data;

    CursorAbilityManager abilityManager;

    // Start is called before the first frame update
    void Start()
    {
        // The lambdas read the abilityNData fields at click time, not now, so each click uses
        // whatever DisplayRandomAbilities stored last.
        abilityButton1.onClick.AddListener(() => OnAbilityClicked(ability1Data));
		abilityButton2.onClick.AddListener(() => OnAbilityClicked(ability2Data));
		abilityButton3.onClick.AddListener(() => OnAbilityClicked(ability3Data));

        abilityManager = GetComponent<CursorAbilityManager>();

        ShowAbilityMenu(false);
    }

	void ShowAbilityMenu(bool show)
	{
		ability1.gameObject.SetActive(show);
		ability2.gameObject.SetActive(show);
		ability3.gameObject.SetActive(show);
	}

    public void DisplayRandomAbilities(List<CursorAbility> randomAbilities)
    {
        this.randomAbilities = randomAbilities;

        // With fewer than three entries the slots keep their previous sprites and data, yet the
        // menu below still opens.
        if (randomAbilities.Count >= 3)
        {
            ability1.sprite = randomAbilities[0].abilityImage;
            ability2.sprite = randomAbilities[1].abilityImage;
            ability3.sprite = randomAbilities[2].abilityImage;

            ability1Data = randomAbilities[0];
            ability2Data = randomAbilities[1];
            ability3Data = randomAbilities[2];
        }

		ShowAbilityMenu(true);
    }

	public void OnAbilityClicked(CursorAbility selectedAbility)
	{
        abilityManager.UpgradeAbility(selectedAbility);

        // Close the ability menu
        ShowAbilityMenu(false);

        Time.timeScale = 1;
    }
}
