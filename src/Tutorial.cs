using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saves the instructions toggle for the user and shows the scene's first tutorial bubble only
/// while instructions are on.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public Toggle instructions;
    public GameObject firstBubble;

    void Start()
    {
        firstBubble.SetActive(PlayerPrefs.GetInt(DataHelper.currentUser + "InstructionEnabled") == 1);
    }

    public void UpdateInstruction()
    {
        PlayerPrefs.SetInt(DataHelper.currentUser + "InstructionEnabled", instructions.isOn ? 1 : 0);
        firstBubble.SetActive(instructions.isOn);
    }
}
