/*
 * Fills a progress bar over timer seconds and then loads MainMenu; after 2.5 of 10 seconds the
 * fill is 0.25, shown as "25%".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loadScreenManager : MonoBehaviour {
    public Text progressTxt;
    public Image progressBar;

    private float progress;
    private float timer = 10;

    // Use this for initialization
    void Start () {
        progress = 0;
	}
	
	// Update is called once per frame
	void Update () {
        progress += Time.deltaTime;


        if (progress >= timer)
        {
            SceneManager.LoadScene("MainMenu");
        }

        progressBar.fillAmount = progress / timer;
        // The "#" format gives an empty string for 0, so the first frame shows just "%".
        progressTxt.text = (progressBar.fillAmount * 100).ToString("#") + "%";
	}
}
