/*
 * Splash screen: after a four-second wait it sends players with no stored name to the enterName
 * scene, otherwise it hides the logo, shows loading text and loads scene 1.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

        StartCoroutine(LoadNextScene());
	}

    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(4);

        if(PlayerPrefs.GetString("myName") == string.Empty)
            Application.LoadLevel("enterName");

        else
        {
            GameObject.Find("logo").GetComponent<CanvasGroup>().alpha = 0f;
            GameObject.Find("loadingText").GetComponent<CanvasGroup>().alpha = 1f;
            Application.LoadLevel("1");
        }
    }
}
