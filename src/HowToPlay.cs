/*
 * Steps a tutorial through the instructions list. Every frame it shows the current entry's title,
 * text and sprite, and shows or hides the Next, Previous and End buttons based on the index.
 * Continue hides the introduction and starts the dialogue and phone animations. Next and Previous
 * first clear every pointer animator bool, then move the index and set at most one bool tied to
 * that index. EndTutorial loads a scene whose name is stored under the current user's key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public partial class HowToPlay : MonoBehaviour
{
    public GameObject dialogue, phone, pointer;
    public List<Instructions> instructions = new List<Instructions>();
    /// <summary>
    /// Current entry. Start sets it to 0, and Next and Previous keep it between 0 and Count - 1.
    /// </summary>
    public int instructionsIndex;
    public Text titleText;
    public Text instructionText;
    public Text introductionText;

    public Image previewImg;
    public Button continueBtn;
    public Button nextBtn;
    public Button prevBtn;
    public Button endBtn;
    void Start()
    {
        instructionsIndex = 0;
    }


    void Update()
    {
        // The last-entry test comes first, so with a single entry index 0 shows End and hides
        // Next, and Previous keeps whatever state it already had.
        if(instructionsIndex == instructions.Count -1)
        {
            nextBtn.gameObject.SetActive(false);

            endBtn.gameObject.SetActive(true);
        }
        else if(instructionsIndex == 0)
        {
            prevBtn.gameObject.SetActive(false);
            endBtn.gameObject.SetActive(false);
        }
        else
        {
           prevBtn.gameObject.SetActive(true);
            nextBtn.gameObject.SetActive(true);
            endBtn.gameObject.SetActive(false); 
        }

        // Update reads the list directly every frame, so the list must hold at least one entry.
        titleText.text = instructions[instructionsIndex].title;
        instructionText.text = instructions[instructionsIndex].instruction;
        previewImg.sprite = instructions[instructionsIndex].sprite;
    }

    public void Continue()
    {
        introductionText.gameObject.SetActive(false);
        continueBtn.gameObject.SetActive(false);
        nextBtn.gameObject.SetActive(true);
        prevBtn.gameObject.SetActive(true);
        // Both animators use the same "isShowing" bool to bring their panels into view.
        dialogue.GetComponent<Animator>().SetBool("isShowing",true);
        phone.GetComponent<Animator>().SetBool("isShowing", true);
    }
    public void Next()
    {
        // Clearing first leaves at most one pointer bool set after Point runs.
        ResetPointer();
        if(instructionsIndex < instructions.Count - 1)
        {
            instructionsIndex ++;
        }
        Point();

    }
    public void Previous()
    {
        ResetPointer();
        if(instructionsIndex > 0)
        {
            instructionsIndex --;
        }
        Point();
        Debug.Log("Fuck");
    }
    void ResetPointer()
    {
        pointer.GetComponent<Animator>().SetBool("Attack", false);
        pointer.GetComponent<Animator>().SetBool("Defend", false);
        pointer.GetComponent<Animator>().SetBool("Skill", false);
        pointer.GetComponent<Animator>().SetBool("Potion", false);
        pointer.GetComponent<Animator>().SetBool("Target", false);
        pointer.GetComponent<Animator>().SetBool("Skill3", false);

        pointer.GetComponent<Animator>().SetBool("Potion1", false);
    } 
    /// <summary>
    /// Only indexes 3, 4, 7, 8, 11, 14 and 15 set a bool; other indexes leave the pointer with
    /// every bool false. For example, Next from index 2 moves to 3 and sets "Attack".
    /// </summary>
    void Point()
    {
        if(instructionsIndex == 3)
        pointer.GetComponent<Animator>().SetBool("Attack", true);
        else if(instructionsIndex == 4)
        pointer.GetComponent<Animator>().SetBool("Target", true);
        else if(instructionsIndex == 7)
        pointer.GetComponent<Animator>().SetBool("Skill", true);
        else if(instructionsIndex == 8)
        pointer.GetComponent<Animator>().SetBool("Skill3", true);
        else if(instructionsIndex == 11)
        pointer.GetComponent<Animator>().SetBool("Defend", true);
        else if(instructionsIndex == 14)
        pointer.GetComponent<Animator>().SetBool("Potion", true);
        else if(instructionsIndex == 15)
        pointer.GetComponent<Animator>().SetBool("Potion1", true);




    }
    public void EndTutorial()
    {
        // The scene name comes from the current user's "SceneToLoad" key.
        SceneManager.LoadScene(PlayerPrefs.GetString(DataHelper.currentUser + "SceneToLoad") );

    }
}
