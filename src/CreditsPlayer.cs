/*
 * Keeps the screen awake and, once its own RectTransform's anchored y reaches 953, loads the scene
 * whose name is stored under PreviousScene, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CreditsPlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    // Update is called once per frame
    void Update()
    {
        if(GetComponent<RectTransform>().anchoredPosition.y >= 953f)
        {
            SceneManager.LoadScene(PlayerPrefs.GetString("PreviousScene"), LoadSceneMode.Single);
        }
    }
}
