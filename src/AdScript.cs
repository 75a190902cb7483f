/*
 * Runs rewarded video ads and grants a random reward when one is watched to the end. Awake
 * publishes the instance through the static ScriptObject, which other scripts use to reach it.
 * ShowRewardedAd hides the ad button and shows the ad, the ads library then calls
 * HandleShowResult, and only a finished ad leads to ProcessAndGiveReward. Each reward branch
 * raises a static SaveLoadScript counter, saves at once, and shows a prompt through UIScript.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class AdScript : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; holds the most recently awoken instance.
	/// </summary>
	public static AdScript ScriptObject;

	private void Awake()
	{
		ScriptObject = this;
	}

	public bool IsRewardedAdReady()
	{
		// Reports no ad once stars exceed 989 and all three card counts exceed their caps,
		// matching the limits checked in ProcessAndGiveReward.
		if(SaveLoadScript.StarCount > 989 && SaveLoadScript.ExtraBallCard > 96 &&
			SaveLoadScript.TwoPtsCard > 94 && SaveLoadScript.ThreePtsCard > 96)
			return false;

		return Advertisement.IsReady("rewardedVideo");
	}

	public void ShowRewardedAd()
	{
		Debug.Log("ACCESSING ADS");
		// Readiness is checked again here, so a call while no ad is loaded does nothing and the
		// button stays visible.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			UIScript.ScriptObject.GameplayUI.AdButton.SetActive(false);
			ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
	}

	void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
			// Only a fully watched ad grants a reward; skipped and failed results just log.
			case ShowResult.Finished:
				ProcessAndGiveReward();
				Analytics.CustomEvent("Ad Rewarded");
				break;
			case ShowResult.Skipped:
				Debug.Log("The ad was skipped before reaching the end.");
				break;
			case ShowResult.Failed:
				Debug.LogError("The ad failed to be shown.");
				break;
		}
	}

	void ProcessAndGiveReward()
	{
		// The integer overload excludes the maximum, so reward is 0 to 4.
		int reward = Random.Range(0, 5);
		switch (reward)
		{
			//card +3
			case 0:
				// Each cap keeps the counter at most 99 or 999 after the grant: 96+3, 94+5 and
				// 96+3 for cards, 989+10 and 984+15 for stars.
				if (SaveLoadScript.ExtraBallCard <= 96)
				{
					SaveLoadScript.ExtraBallCard += 3;
					SaveLoadScript.Save();
					Sprite itemImg = UIScript.ScriptObject.PromptUI.UseExtraBallPrompt.GetComponentInChildren<UnityEngine.UI.Image>(true).sprite;
					UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +3");
				}
				else
					GiveAvailableReward();
				break;

			//2pt card +5
			case 1:
				if (SaveLoadScript.TwoPtsCard <= 94)
				{
					SaveLoadScript.TwoPtsCard += 5;
					SaveLoadScript.Save();
					Sprite itemImg = UIScript.ScriptObject.GameplayUI.Cards.TwoPointCard.GetComponent<UnityEngine.UI.Image>().sprite;
					UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +5");
				}
				else
					GiveAvailableReward();
				break;

			//3pt card +3
			case 2:
				if (SaveLoadScript.ThreePtsCard <= 96)
				{
					SaveLoadScript.ThreePtsCard += 3;
					SaveLoadScript.Save();
					Sprite itemImg = UIScript.ScriptObject.GameplayUI.Cards.ThreePointCard.GetComponent<UnityEngine.UI.Image>().sprite;
					UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +3");
				}
				else
					GiveAvailableReward();
				break;

			//+10 stars
			case 3:
				if (SaveLoadScript.StarCount <= 989)
				{
					SaveLoadScript.StarCount += 10;
					SaveLoadScript.Save();
					UIScript.ScriptObject.PromptUI.EnableStarObtainedPrompt(10);
					UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
				}
				else
					GiveAvailableReward();
				break;

			//+15 stars
			case 4:
				// With stars at 985 this check fails and GiveAvailableReward hands out a card
				// instead.
				if (SaveLoadScript.StarCount <= 984)
				{
					SaveLoadScript.StarCount += 15;
					SaveLoadScript.Save();
					UIScript.ScriptObject.PromptUI.EnableStarObtainedPrompt(15);
					UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
				}
				else
					GiveAvailableReward();
				break;

			//+5 stars
			default:
				if (SaveLoadScript.StarCount <= 994)
				{
					SaveLoadScript.StarCount += 5;
					SaveLoadScript.Save();
					UIScript.ScriptObject.PromptUI.EnableStarObtainedPrompt(5);
					UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
				}
				else
					GiveAvailableReward();
				break;
		}
	}

	/// <summary>
	/// Fallback when the rolled reward is capped: tries the extra ball card, then the two-point
	/// card, then the three-point card, and gives 10 stars only if all three are full.
	/// </summary>
	void GiveAvailableReward()
	{
		if (SaveLoadScript.ExtraBallCard <= 96)
		{
			SaveLoadScript.ExtraBallCard += 3;
			SaveLoadScript.Save();
			Sprite itemImg = UIScript.ScriptObject.PromptUI.UseExtraBallPrompt.GetComponentInChildren<UnityEngine.UI.Image>(true).sprite;
			UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +3");
		}
		else if(SaveLoadScript.TwoPtsCard <= 94)
		{
			SaveLoadScript.TwoPtsCard += 5;
			SaveLoadScript.Save();
			Sprite itemImg = UIScript.ScriptObject.GameplayUI.Cards.TwoPointCard.GetComponent<UnityEngine.UI.Image>().sprite;
			UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +5");
		}
		else if (SaveLoadScript.ThreePtsCard <= 96)
		{
			SaveLoadScript.ThreePtsCard += 3;
			SaveLoadScript.Save();
			Sprite itemImg = UIScript.ScriptObject.GameplayUI.Cards.ThreePointCard.GetComponent<UnityEngine.UI.Image>().sprite;
			UIScript.ScriptObject.PromptUI.EnableItemObtainedPrompt(itemImg, "CARD +3");
		}
		else
		{
			SaveLoadScript.StarCount += 10;
			SaveLoadScript.Save();
			UIScript.ScriptObject.PromptUI.EnableStarObtainedPrompt(10);
			UIScript.ScriptObject.GameplayUI.StarCount.text = SaveLoadScript.StarCount.ToString();
		}

	}
}
