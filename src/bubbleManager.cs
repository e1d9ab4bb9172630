/*
 * Hides its own object on skip or advance, and shows nextBubble when one is set, so bubbles play
 * one after another.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class bubbleManager : MonoBehaviour {
    public GameObject nextBubble;

    public void Skip()
    {
        CloseThisBubble();
    }
    public void OpenNextBubble()
    {
        if (nextBubble != null)
        {
            CloseThisBubble();
            nextBubble.SetActive(true);
        } else
        {
            CloseThisBubble();
        }
    }
    public void CloseThisBubble()
    {
        this.gameObject.SetActive(false);
    }
}
