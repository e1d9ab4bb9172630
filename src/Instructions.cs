using UnityEngine;

/// <summary>
/// One page of the how-to-play guide.
/// </summary>
[System.Serializable]
public class Instructions
{
    public string title;
    public string instruction;
    public Sprite sprite;
}
