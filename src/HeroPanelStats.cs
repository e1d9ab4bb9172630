/*
 * Holds the UI references for one hero's battle panel. It has no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroPanelStats : MonoBehaviour {
	public Text HeroLVL;
	public Text HeroName;
	public Text HeroHP;
	public Text HeroMP;
	public Image HealthBar;
	public Image ManaBar;
	public Image ProgressBar;
	public Image Avatar;	//Character Icon
	public Image DeadStamp;	//When is dead
}
