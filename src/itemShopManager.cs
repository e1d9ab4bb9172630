/*
 * A potion shop that spends the current user's gold, stored in PlayerPrefs, on four potion kinds.
 * Update shows the gold and the prices set in the Inspector, and copies the saved counts into
 * public fields. Purchases read and write PlayerPrefs directly rather than those fields. Each Buy
 * method allows at most five of its potion kind and requires gold at least equal to the price. On
 * success it adds one potion and subtracts the price.
 */
using UnityEngine;
using UnityEngine.UI;

public class itemShopManager : MonoBehaviour
{
	public Button buyHP;
	public Button buyMP;
	public Button buyXHP;
	public Button buyXMP;

	public Text hpPriceText;
	public Text mpPriceText;
	public Text xhpPriceText;
	public Text xmpPriceText;

	public int hpPrice;
	public int mpPrice;
	public int xhpPrice;
	public int xmpPrice;
	public Text yourGoldText;

	/// <summary>
	/// Refreshed from PlayerPrefs each frame for display; the Buy methods do not read these fields.
	/// </summary>
	public int HealthPotions;
	public int ManaPotions;
	public int XHealthPotions;
	public int XManaPotions;

	void Start()
	{

	}

	void Update()
	{
		yourGoldText.text = PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold").ToString();

		hpPriceText.text = hpPrice.ToString();
		mpPriceText.text = mpPrice.ToString();
		xhpPriceText.text = xhpPrice.ToString();
		xmpPriceText.text = xmpPrice.ToString();
		
		HealthPotions = PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY");
		ManaPotions = PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY");
		XHealthPotions = PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY");
		XManaPotions = PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY");

	}


	/// <summary>
	/// For example, with count 4, gold 30 and hpPrice 25, the count becomes 5 and gold becomes 5.
	/// The next call does nothing, and at the cap nothing is logged; only a gold shortfall logs.
	/// </summary>
	public void BuyHealthPotion()
	{
		if(PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY") < 5){
			if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= hpPrice)
			{
				PlayerPrefs.SetInt(DataHelper.currentUser + "HealthPotionQTY", PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY") + 1);
				PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") -hpPrice);
			}
			else
			{
				Debug.Log("Not enough gold");
			}
		}
	}
	/// <summary>
	/// Same rules as BuyHealthPotion, using ManaPotionQTY and mpPrice.
	/// </summary>
	public void BuyManaPotion()
	{
		if(PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY") < 5){
			if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= mpPrice)
			{
				PlayerPrefs.SetInt(DataHelper.currentUser + "ManaPotionQTY", PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY") + 1);
				PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") -mpPrice);
			}
			else
			{
				Debug.Log("Not enough gold");
			}
		}
	}
	/// <summary>
	/// Same rules, using XHealthPotionQTY and xhpPrice.
	/// </summary>
	public void BuyXHealthPotion()
	{
		if(PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY") < 5){
			if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= xhpPrice)
			{
				PlayerPrefs.SetInt(DataHelper.currentUser + "XHealthPotionQTY", PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY") + 1);
				PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") -xhpPrice);
			}
			else
			{
				Debug.Log("Not enough gold");
			}
		}
	}
	/// <summary>
	/// Same rules, using XManaPotionQTY and xmpPrice.
	/// </summary>
	public void BuyXManaPotion()
	{
		if(PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY") < 5){
			if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= xmpPrice)
			{
				PlayerPrefs.SetInt(DataHelper.currentUser + "XManaPotionQTY", PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY") + 1);
				PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") -xmpPrice);
			}
			else
			{
				Debug.Log("Not enough gold");
			}
		}
	}
}
