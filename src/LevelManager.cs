/*
 * Drives the level-select map. Three area panels and three confirmation prompts are shown or
 * hidden by moving them between the anchored positions of the visible and notVisible marker
 * objects. Each frame, every level button's interactable state is refreshed from per-user unlock
 * flags in PlayerPrefs. A selectLevelN call fills EnemiesToBattle, sets battleTerrain and
 * levelToUnlock, and swaps its area panel for that area's prompt. AcceptBattle then writes the
 * chosen enemies, terrain and level under the current user's key prefix and loads BattleGrounds,
 * while DeclineBattle empties the list and reopens the panel named by battleTerrain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {


    /// <summary>
    /// Buttons are indexed from 0, and button i is enabled by the key currentUser + "UnlockLevel" +
    /// i, so the array order must match those indices.
    /// </summary>
    public Button[] level;
    /// <summary>
    /// Each area panel is hidden in Start and reopened by DeclineBattle when battleTerrain names
    /// its area.
    /// </summary>
    public GameObject hiddenForestPanel, hauntedForestPanel, ancientRuinsPanel;
    /// <summary>
    /// Marker objects whose anchored positions, read once in Start, are the on-screen and
    /// off-screen spots that every panel and prompt is moved to; the markers themselves are never
    /// moved here.
    /// </summary>
    public GameObject visible, notVisible;
    /// <summary>
    /// These are the prompts for Hidden Forest levels 1–5, Haunted Forest levels 6–10 and Ancient
    /// Ruins levels 11–15. All three are hidden in Start and by DeclineBattle, and a selectLevelN
    /// call shows only the one for its area.
    /// </summary>
    public GameObject confirmationPrompt, confirmationPrompt2, confirmationPrompt3;
    /// <summary>
    /// Set by the select methods to HiddenForest, HauntedForest or AncientRuins; DeclineBattle
    /// compares against these exact strings, and AcceptBattle saves the value under BattleTerrain.
    /// </summary>
    public string battleTerrain;
    /// <summary>
    /// One less than the number in the select method's name, e.g. selectLevel6 stores 5 and
    /// selectLevel15 stores 14.
    /// </summary>
    public int levelToUnlock;

    /// <summary>
    /// Prefabs picked by the current selection; the select methods only append, and DeclineBattle
    /// is the only method here that clears the list.
    /// </summary>
    public List<GameObject> EnemiesToBattle = new List<GameObject>();

    /// <summary>
    /// Cached in Start; until then both hold Vector2.zero.
    /// </summary>
    private Vector2 visiblePos;
    private Vector2 notVisiblePos;

    // Use this for initialization
    void Start() {
        // These reads must run before the close calls below, which move the panels to
        // notVisiblePos.
        visiblePos = visible.GetComponent<RectTransform>().anchoredPosition;
        notVisiblePos = notVisible.GetComponent<RectTransform>().anchoredPosition;

        // Every area panel starts off screen and appears only through its show method.
        closeHiddenForestPanel();
        closeHauntedForestPanel();
        closeAncientRuinsPanel();

        // The prompts start hidden too, so no confirmation is visible until a level is selected.
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;

    }

    /// <summary>
    /// Polls every frame, so an unlock flag written elsewhere takes effect on the next frame
    /// without reloading the scene.
    /// </summary>
    void Update() {
        for (int i = 0; i < level.Length; i++) {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a level with no flag yet is
            // disabled; for a user prefix u and i = 2, the key read is uUnlockLevel2.
            if (PlayerPrefs.GetInt(DataHelper.currentUser + "UnlockLevel" + i) == 1) {
                level[i].interactable = true;
            }
            else if (PlayerPrefs.GetInt(DataHelper.currentUser + "UnlockLevel" + i) == 0) {
                // Values other than 0 and 1 leave the button's state unchanged.
                level[i].interactable = false;
            }
        }
    }

    //Panels

    public void showHiddenForestPanel() {
        // Panels are moved rather than deactivated, so they stay active and keep their state while
        // off screen.
        hiddenForestPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void closeHiddenForestPanel() {
        hiddenForestPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void showHauntedForestPanel() {
        hauntedForestPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void closeHauntedForestPanel() {
        hauntedForestPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }

    public void showAncientRuinsPanel() {
        ancientRuinsPanel.GetComponent<RectTransform>().anchoredPosition = visiblePos;
    }

    public void closeAncientRuinsPanel() {
        ancientRuinsPanel.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
    }


    /// <summary>
    /// Passes the prepared battle on through PlayerPrefs; every key is written before LoadScene is
    /// called.
    /// </summary>
    public void AcceptBattle() {


        // Does nothing unless the user's NumberOfSelected value is non-zero. A missing key reads
        // as 0, so the scene stays put and the list keeps its entries.
        if (PlayerPrefs.GetInt(DataHelper.currentUser + "NumberOfSelected") != 0) {
            PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfEnemies", EnemiesToBattle.Count);

            // With three enemies, the keys written end in 0, 1 and 2; higher-numbered keys left
            // from an earlier, larger selection stay in PlayerPrefs.
            for (int i = 0; i < EnemiesToBattle.Count; i++) {
                // Stores the name from each enemy's EnemyStateMachine data rather than the prefab,
                // since PlayerPrefs holds only strings, ints and floats.
                PlayerPrefs.SetString(DataHelper.currentUser + "EnemyToBattle" + i, EnemiesToBattle[i].GetComponent<EnemyStateMachine>().enemy.theName);
            }

            PlayerPrefs.SetInt(DataHelper.currentUser + "NumberOfEnemies", EnemiesToBattle.Count);
            // levelToUnlock and battleTerrain come from the most recent select call.
            PlayerPrefs.SetInt(DataHelper.currentUser + "LevelToUnlock", levelToUnlock);
            PlayerPrefs.SetString(DataHelper.currentUser + "BattleTerrain", battleTerrain);
            SceneManager.LoadScene("BattleGrounds");
        }


    }

    /// <summary>
    /// Backs out of a confirmation: it clears the selection so the next pick starts from an empty
    /// list, hides all prompts and reopens the area panel the level was chosen from.
    /// </summary>
    public void DeclineBattle() {

        EnemiesToBattle.Clear();
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = notVisiblePos;

        // If battleTerrain matches none of the three names, no panel is reopened.
        if (battleTerrain == "HiddenForest") {
            showHiddenForestPanel();
        }
        else if (battleTerrain == "HauntedForest") {
            showHauntedForestPanel();
        }
        else if (battleTerrain == "AncientRuins") {
            showAncientRuinsPanel();
        }


    }

    /// <summary>
    /// Every select method follows the same steps: it appends its enemy prefabs from
    /// Resources/Enemies, sets the terrain and levelToUnlock, shows its area's prompt and hides the
    /// area panel. This one adds 2 enemies, so after a decline and this pick the list holds exactly
    /// 2.
    /// </summary>
    public void selectLevel1() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Bruce"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Wayne"));
        battleTerrain = "HiddenForest";
        // The first level stores 0.
        levelToUnlock = 0;
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHiddenForestPanel();

    }

    public void selectLevel2() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Popoy"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Basha"));
        battleTerrain = "HiddenForest";
        levelToUnlock = 1;
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHiddenForestPanel();

    }

    public void selectLevel3() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Bruce"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Popoy"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Basha"));
        battleTerrain = "HiddenForest";
        levelToUnlock = 2;
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHiddenForestPanel();
    }

    public void selectLevel4() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Wayne"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Popoy"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Basha"));
        battleTerrain = "HiddenForest";
        levelToUnlock = 3;
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHiddenForestPanel();
    }

    public void selectLevel5() {
        // Here the prompt is shown before the terrain and level are set, which changes nothing,
        // since only AcceptBattle and DeclineBattle read those fields.
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Dark Black"));
        confirmationPrompt.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        battleTerrain = "HiddenForest";
        levelToUnlock = 4;
        closeHiddenForestPanel();

    }

    //////////////////////////Haunted Forest

    public void selectLevel6() {
        // Haunted Forest levels use confirmationPrompt2, so a decline reopens hauntedForestPanel.
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Jerighost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Montyghost"));
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        battleTerrain = "HauntedForest";
        levelToUnlock = 5;
        closeHauntedForestPanel();

    }

    public void selectLevel7() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Jerighost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Montyghost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Tachyghost"));
        battleTerrain = "HauntedForest";
        levelToUnlock = 6;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHauntedForestPanel();
    }

    public void selectLevel8() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Jerighost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Montyghost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Migsyghost"));
        battleTerrain = "HauntedForest";
        levelToUnlock = 7;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHauntedForestPanel();
    }

    public void selectLevel9() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Tachyghost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Migsyghost"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Boss Tulak"));
        battleTerrain = "HauntedForest";
        levelToUnlock = 8;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHauntedForestPanel();
    }

    public void selectLevel10() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Cuteboypogitisoy"));
        battleTerrain = "HauntedForest";
        levelToUnlock = 9;
        confirmationPrompt2.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeHauntedForestPanel();
    }
    /////////////////////Ancient Ruins/////////////////////////
    public void selectLevel11() {
        // Ancient Ruins levels use confirmationPrompt3, so a decline reopens ancientRuinsPanel.
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Onab"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Otkapmi"));
        battleTerrain = "AncientRuins";
        levelToUnlock = 10;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeAncientRuinsPanel();
    }

    public void selectLevel12() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Tengap"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Oblak"));
        battleTerrain = "AncientRuins";
        levelToUnlock = 11;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeAncientRuinsPanel();
    }

    public void selectLevel13() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Onab"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Otkapmi"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Tengap"));
        battleTerrain = "AncientRuins";
        levelToUnlock = 12;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeAncientRuinsPanel();
    }

    public void selectLevel14() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Onab"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Otkapmi"));
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Oblak"));
        battleTerrain = "AncientRuins";
        levelToUnlock = 13;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeAncientRuinsPanel();
    }

    public void selectLevel15() {
        EnemiesToBattle.Add(Resources.Load<GameObject>("Enemies/Jomary Blade"));
        battleTerrain = "AncientRuins";
        levelToUnlock = 14;
        confirmationPrompt3.GetComponent<RectTransform>().anchoredPosition = visiblePos;
        closeAncientRuinsPanel();
    }

}
