/*
 * Drives a hero picker. Each hero button method stores that hero's index and shows its name and
 * avatar preview. SelectHero passes the index to the PlayerController, disables that hero's button
 * and hides the panel once the controller reports ready.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MultiplayerHeroSelection : MonoBehaviour
{
    public GameObject HeroSelectPanel;
    public int SelectedIndex;

    public Text heroname;
    public Image preview;

    public PlayerController PC;
    public Button[] HeroButtons;
    // Start is called before the first frame update
    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void Wizard()
    {
        // Indices run Berseker 0, Hunter 1, Knight 2, Spearman 3, Wizard 4 and also index
        // HeroButtons, so the array must follow that order.
        SelectedIndex = 4;
        heroname.text = "Wizard";
        preview.sprite = Resources.Load<Sprite>("Avatars/Wizard");
    }

    public void Berseker()
    {
        SelectedIndex = 0;
        heroname.text = "Berseker";
        preview.sprite = Resources.Load<Sprite>("Avatars/Berseker");
    }

    public void Knight()
    {
        SelectedIndex = 2;
        heroname.text = "Knight";
        preview.sprite = Resources.Load<Sprite>("Avatars/Knight");
    }

    public void Spearman()
    {
        SelectedIndex = 3;
        heroname.text = "Spearman";
        preview.sprite = Resources.Load<Sprite>("Avatars/Spearman");
    }

    public void Hunter()
    {
        SelectedIndex = 1;
        heroname.text = "Hunter";
        preview.sprite = Resources.Load<Sprite>("Avatars/Hunter");
    }

    public void SelectHero()
    {
        PC.SetHero(SelectedIndex);
        // Disabling the button keeps the same hero from being picked again.
        HeroButtons[SelectedIndex].interactable = false;
        
        if (PC.isReady)
        {
            HeroSelectPanel.SetActive(false);
        }
    }

}
