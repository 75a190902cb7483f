using UnityEngine;
using UnityEngine.UI;

public class BonusItemScript : MonoBehaviour
{
	public ShopScript.BonusItemTypes Type;
	public Text CountUI;
	public int Amount;
	public GameObject GetButton;

	// Start is called before the first frame update
	void Start()
	{
		CountUI.text = "X " + Amount;
	}
}
