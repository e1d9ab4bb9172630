/*
 * Runs a multiplayer lobby battle with the Knight from hero selection to the result panel. It
 * checks that picking the Knight disables its button, hides the panel and saves the choice, and
 * then attacks the first enemy whenever the attack panel shows. After the win it checks the reward
 * and that the Lobby button reopens the lobby scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests : Play
{
    [Fact]
    public void TheKnightWinsALobbyBattleAndTheLobbyReopens()
    {
        Login("pam");
        Do("click Canvas/PlayerMenu/Multiplayer", "click Canvas/HeroSelectPanel/Knight", "click Canvas/HeroSelectPanel/Select");
        Assert.False(Get<Button>("Canvas/HeroSelectPanel/Knight").interactable);
        Assert.False(Find("Canvas/HeroSelectPanel").activeSelf);
        Assert.Equal("Knight", PlayerPrefs.GetString("pamMultiplayerHero"));

        MultiplayerBattleStateMachine bsm = Get<MultiplayerBattleStateMachine>("BattleManager");
        // At most 200 half-second waits, about 100 seconds, and the loop ends as soon as the state
        // is WIN.
        for (int i = 0; i < 200 && bsm.battleStates != BattleStateMachine.PerformAction.WIN; i++)
        {
            Do("wait 0.5");
            if (Find("BattleCanvas/AttackPanel").activeSelf)
            {
                Do("click BattleCanvas/AttackPanel/Attack", "click BattleCanvas/EnemySelectPanel/Enemies/#0");
            }
        }
        Assert.Equal("Knight", bsm.HeroesInBattle[0].GetComponent<MultiplayerHeroStateMachine>().theName);
        Do("wait 10");
        Assert.Contains("YOU WIN", Get<Text>("GameResultPanel/result").text);
        // A lobby win pays 100 gold (1000 to 1100) and 25 XP to a Knight that started with none.
        Assert.Equal(1100, PlayerPrefs.GetInt("pamMyGold"));
        Assert.Equal(25, PlayerPrefs.GetFloat("pamKnightCurXP"));

        // The Lobby button goes back to the lobby scene with hero selection open again.
        Do("click GameResultPanel/Lobby");
        Assert.Contains("MultiplayerLobby", Do("scene"));
        Assert.True(Find("Canvas/HeroSelectPanel").activeSelf);
    }
}
