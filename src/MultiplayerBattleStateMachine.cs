using UnityEngine;

/// <summary>
/// The lobby's battle: it begins once the player's hero is in, and reports to the
/// MultiplayerGameManager.
/// </summary>
public class MultiplayerBattleStateMachine : BattleStateMachine
{
    protected override bool BeginBattle()
    {
        if (!FindObjectOfType<PlayerController>().isReady)
        {
            return false;
        }
        GameObject.Find("GameManager").GetComponent<MultiplayerGameManager>().BeginBattle();
        return TakeUnits();
    }

    protected override void EndBattle(bool won)
    {
        MultiplayerGameManager GM = GameObject.Find("GameManager").GetComponent<MultiplayerGameManager>();
        if (won)
        {
            GM.WinGame();
        }
        else
        {
            GM.LoseGame();
        }
    }
}
