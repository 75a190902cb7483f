using UnityEngine;
using UnityEngine.UI;

public class BallItemScript : MonoBehaviour
{
	//the file loaded must be placed in a Resources folder to be loaded Resource.Load
	public string BallName;

	//How high the player has to be to unlock this ball
	public int LevelRequired;

	//How many stars are needed to unlock this ball
	public int StarCost;

	//Star cost UI
	public Text CostUI;

	//Level required UI
	public Text LockUI;

	//Indicator to highlight player-currently chosen ball; only used on Gameplay
	public GameObject Selected;

	// Start is called before the first frame update
	void Start()
	{
		ProcessLockStatus();
	}

	//Sets whether the item is locked/unlocked based on player's current level
	//Used in Start() and in functions that need to call this (player level ups)
	public void ProcessLockStatus()
	{
		//if player level is lower than required level, ball is locked by default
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
			//if ball has star cost
			if (StarCost > 0)
			{
				//if item has already been unlocked
				if (UIScript.ScriptObject.ShopUI.IsBallUnlocked(BallName))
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
			else //this ball has no star cost: item is unlocked/available by default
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
			if(SaveLoadScript.UnlockedBalls.Count == 5)
			{
				//unlock first group achievements
				GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_unlock_5_balls);
			}
			else if (SaveLoadScript.UnlockedBalls.Count == 10)
			{
				//unlock second group achievements
				GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_unlock_10_balls);
			}
			else if (SaveLoadScript.UnlockedBalls.Count == 15)
			{
				//unlock third group achievements
				GameServicesScript.ScriptObject.UnlockAchievement(GameServicesScript.achievement_unlock_15_balls);
			}

			SaveLoadScript.StarCount -= StarCost;
			SaveLoadScript.UnlockedBalls.Add(BallName);
			SaveLoadScript.Save();
			UIScript.ScriptObject.ShopUI.StarCount.text = SaveLoadScript.StarCount.ToString();
			LockUI.transform.parent.gameObject.SetActive(false);
			CostUI.transform.parent.gameObject.SetActive(false);
			gameObject.GetComponent<Button>().interactable = true;
			Sprite itemImg = GetComponentInChildren<UnityEngine.UI.Image>().sprite;
			UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "UNLOCKED");
		}
		else
			UIScript.ScriptObject.PromptUI.EnableNotEnoughStarsPrompt(true);
	}
}
