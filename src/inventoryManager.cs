/*
 * Every frame, shows the current user's four saved potion counts as text such as "3x". A count
 * with no saved key shows "0x".
 */
using UnityEngine;
using UnityEngine.UI;

public class inventoryManager : MonoBehaviour
{
	public Text hpText; 
	public Text mpText; 
	public Text xhpText; 
	public Text xmpText; 
	void Start()
	{

	}
	void Update()
	{
		hpText.text =  	 PlayerPrefs.GetInt(DataHelper.currentUser + "HealthPotionQTY").ToString()  +  "x";
		mpText.text =  	 PlayerPrefs.GetInt(DataHelper.currentUser + "ManaPotionQTY").ToString()  +  "x";
		xhpText.text =   PlayerPrefs.GetInt(DataHelper.currentUser + "XHealthPotionQTY").ToString()  +  "x";
		xmpText.text =   PlayerPrefs.GetInt(DataHelper.currentUser + "XManaPotionQTY").ToString()  +  "x";



	}
}
