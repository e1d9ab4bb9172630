/// <summary>
/// A hero of the lobby's battle, known there by its hero's name.
/// </summary>
public class MultiplayerHeroStateMachine : HeroStateMachine
{
    public string theName
    {
        get { return hero.theName; }
    }
}
