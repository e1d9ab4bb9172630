/*
 * Runs the hero shop. Every frame, Update redraws the gold total, the four prices and each buy
 * button from PlayerPrefs under DataHelper.currentUser. Each Buy method checks the gold, deducts
 * the price and then calls UnlockHero, which sets the hero's flags, appends it to the HeroToSelect
 * list and gives it starting stats. The hero and weapon selection managers are refreshed before
 * and after the unlock. They must exist as active objects with exactly those names, because
 * GameObject.Find returns null otherwise and the GetComponent call on that result throws.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class characterShopManager : MonoBehaviour
{
    public Button buyBerseker, buyHunter, buyWizard, buySpearman;
    public Text bersekerPriceText, hunterPriceText, wizardPriceText, spearmanPriceText;
    /// <summary>
    /// Prices are set in the Inspector; they are only shown and compared with the gold and are
    /// never stored in PlayerPrefs.
    /// </summary>
    public int bersekerPrice, hunterPrice, wizardPrice, spearmanPrice;
    public Text yourGoldText;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // A missing MyGold key reads as 0.
        yourGoldText.text = PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold").ToString();
        bersekerPriceText.text = bersekerPrice.ToString();
        hunterPriceText.text = hunterPrice.ToString();
        wizardPriceText.text = wizardPrice.ToString();
        spearmanPriceText.text = spearmanPrice.ToString();
        
        // Any value other than 1, including a missing key, counts as locked, so the button stays
        // clickable and shows Buy. The value 1 disables it and shows Sold.
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "BersekerUnlocked") != 1)
        {
            buyBerseker.interactable = true;
            // Sets the first Text component found on the button or its children.
            buyBerseker.GetComponentInChildren<Text>().text = "Buy";
        }
        else
        {
            buyBerseker.interactable = false;
            buyBerseker.GetComponentInChildren<Text>().text = "Sold";
        }

        if(PlayerPrefs.GetInt(DataHelper.currentUser + "HunterUnlocked") != 1)
        {
            buyHunter.interactable = true;
            buyHunter.GetComponentInChildren<Text>().text = "Buy";
        }
        else
        {
            buyHunter.interactable = false;
            buyHunter.GetComponentInChildren<Text>().text = "Sold";
        }

        if(PlayerPrefs.GetInt(DataHelper.currentUser + "WizardUnlocked") != 1)
        {
            buyWizard.interactable = true;
            buyWizard.GetComponentInChildren<Text>().text = "Buy";
        }
        else
        {
            buyWizard.interactable = false;
            buyWizard.GetComponentInChildren<Text>().text = "Sold";
        }

        if(PlayerPrefs.GetInt(DataHelper.currentUser + "SpearmanUnlocked") != 1)
        {
            buySpearman.interactable = true;
            buySpearman.GetComponentInChildren<Text>().text = "Buy";
        }
        else
        {
            buySpearman.interactable = false;
            buySpearman.GetComponentInChildren<Text>().text = "Sold";
        }
    }

    public void BuyBerseker()
    {
        // Gold equal to the price is enough; for example, 1000 gold and a price of 1000 leaves 0.
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= bersekerPrice)
        {
            // This refresh runs before the unlock, so only the refresh at the end of UnlockHero
            // sees the new hero.
            GameObject.Find("heroSelectionManager").GetComponent<heroSelectionManager>().UpdateHeroesToSelect();
            GameObject.Find("weaponSelectionManager").GetComponent<weaponSelectionManager>().UpdateHeroesToSelect();
            PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") - bersekerPrice);
            UnlockHero("Berseker");
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }

    public void BuyHunter()
    {
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= hunterPrice)
        {
            GameObject.Find("heroSelectionManager").GetComponent<heroSelectionManager>().UpdateHeroesToSelect();
            GameObject.Find("weaponSelectionManager").GetComponent<weaponSelectionManager>().UpdateHeroesToSelect();
            PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") - hunterPrice);
            UnlockHero("Hunter");
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }

    public void BuyWizard()
    {
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= wizardPrice)
        {
            GameObject.Find("heroSelectionManager").GetComponent<heroSelectionManager>().UpdateHeroesToSelect();
            GameObject.Find("weaponSelectionManager").GetComponent<weaponSelectionManager>().UpdateHeroesToSelect();
            PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") - wizardPrice);
            UnlockHero("Wizard");
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }

    public void BuySpearman()
    {
        if(PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") >= spearmanPrice)
        {
            GameObject.Find("heroSelectionManager").GetComponent<heroSelectionManager>().UpdateHeroesToSelect();
            GameObject.Find("weaponSelectionManager").GetComponent<weaponSelectionManager>().UpdateHeroesToSelect();
            PlayerPrefs.SetInt(DataHelper.currentUser + "MyGold", PlayerPrefs.GetInt(DataHelper.currentUser + "MyGold") - spearmanPrice);
            UnlockHero("Spearman");
        }
        else
        {
            Debug.Log("Not enough gold");
        }
    }

    /// <summary>
    /// HeroName becomes part of every key written here, such as BersekerUnlocked, which is the key
    /// Update checks to show Sold.
    /// </summary>
    public void UnlockHero(string HeroName)
    {
        PlayerPrefs.SetInt(DataHelper.currentUser + HeroName + "Unlocked", 1);
        PlayerPrefs.SetInt(DataHelper.currentUser + HeroName + "Weapon1", 1);
        // The count goes up first and the name is written at the new count minus 1. With only the
        // Knight owned, the count goes from 1 to 2 and the hero is stored under HeroToSelect1.
        PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfUnselected", PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfUnselected") + 1);
        PlayerPrefs.SetString(DataHelper.currentUser + "HeroToSelect" + (PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfUnselected") - 1), HeroName);

        // Every hero bought here starts with the same stats the Knight gets in
        // DataHelper.CreateAccount.
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "BaseHP", 200);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "BaseMP", 150);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "BaseXP", 100);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "CurXP", 0);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "BaseATK", 15);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "CurATK", 15);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "BaseDEF", 3);
        PlayerPrefs.SetFloat(DataHelper.currentUser + HeroName + "CurDEF", 3);
        PlayerPrefs.SetInt(DataHelper.currentUser + HeroName + "CurLvl", 1);

        GameObject.Find("heroSelectionManager").GetComponent<heroSelectionManager>().UpdateHeroesToSelect();
        GameObject.Find("weaponSelectionManager").GetComponent<weaponSelectionManager>().UpdateHeroesToSelect();
    }

}
