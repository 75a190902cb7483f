using UnityEngine;
using UnityEngine.UI;

public class BackgroundItemScript : MonoBehaviour
{
	//the file loaded must be placed in a Resources folder to be loaded Resource.Load
	public string BackgroundName;

	//How high the player has to be to unlock this bg/level
	public int LevelRequired;

	//How many stars are needed to unlock this bg
	public int StarCost;

	//Star cost UI
	public Text CostUI;

	//Level required UI
	public Text LockUI;

	//Indicator to highlight player-currently chosen bg; only used on Gameplay
	public GameObject Selected;

	// Start is called before the first frame update
	void Start()
	{
		ProcessLockStatus();
	}

	public void ProcessLockStatus()
	{
		//if player level is lower than required level, background is locked by default
		if (SaveLoadScript.Level < LevelRequired)
		{
			LockUI.text = "LV " + LevelRequired;
			CostUI.transform.parent.gameObject.SetActive(false);
			LockUI.transform.parent.gameObject.SetActive(true);
			gameObject.GetComponent<Button>().interactable = false;
		}
		//if player level is above or equal required level
		else
		{
			//if background has star cost
			if (StarCost > 0)
			{
				//if item has already been unlocked
				if (UIScript.ScriptObject.ShopUI.IsBackgroundUnlocked(BackgroundName))
				{
					LockUI.transform.parent.gameObject.SetActive(false);
					CostUI.transform.parent.gameObject.SetActive(false);
					gameObject.GetComponent<Button>().interactable = true;
				}
				//if item was not yet unlocked
				else
				{
					//display item's star cost
					CostUI.text = StarCost.ToString();
					CostUI.transform.parent.gameObject.SetActive(true);
					LockUI.transform.parent.gameObject.SetActive(false);
					gameObject.GetComponent<Button>().interactable = false;
				}
			}
			else //this background has no star cost: item is unlocked/available by default
			{
				Debug.Log(transform.name + "unlocked!");
				LockUI.transform.parent.gameObject.SetActive(false);
				CostUI.transform.parent.gameObject.SetActive(false);
				gameObject.GetComponent<Button>().interactable = true;
			}
		}
	}

	public void RemoveCost()
	{
		if (SaveLoadScript.StarCount >= StarCost)
		{
			if (SaveLoadScript.UnlockedBackgrounds.Count == 3)
			{
				//unlock first group achievements
				GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_unlock_3_areas);
			}
			else if (SaveLoadScript.UnlockedBackgrounds.Count == 6)
			{
				//unlock second group achievements
				GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_unlock_6_areas);
			}

			SaveLoadScript.StarCount -= StarCost;
			SaveLoadScript.UnlockedBackgrounds.Add(BackgroundName);
			SaveLoadScript.Save();
			UIScript.ScriptObject.ShopUI.StarCount.text = SaveLoadScript.StarCount.ToString();
			LockUI.transform.parent.gameObject.SetActive(false);
			CostUI.transform.parent.gameObject.SetActive(false);
			gameObject.GetComponent<Button>().interactable = true;
			Sprite itemImg = transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().sprite;
			UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "UNLOCKED");
		}
		else
			UIScript.ScriptObject.PromptUI.EnableNotEnoughStarsPrompt(true);
	}
}
