/*
 * Name-entry screen: a UI control calls SaveName, which stores the typed text under the myName key
 * and loads scene 1, or shows a caption and plays an error sound when the name is rejected.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneManager2 : MonoBehaviour
{
    Text inputText, captionText;

    // Use this for initialization
    void Start()
    {
        // Both Text fields are looked up by object name here, so SaveName depends on Start having
        // run first.
        inputText = GameObject.Find("inputText").GetComponent<Text>();
        captionText = GameObject.Find("captionText").GetComponent<Text>();
    }

    public void SaveName()
    {
        // Only names of at least five characters are accepted; for example, "Anna" is rejected and
        // "Annie" is saved.
        if(inputText.text != string.Empty && inputText.text.Length > 4)
        {
            PlayerPrefs.SetString("myName", inputText.text);
            GameObject.Find("botonSound").GetComponent<AudioSource>().Play();

            StartCoroutine(LoadNextScene());
        }
        else
        {
            captionText.text = "Killed by short name :(";
            GameObject.Find("emptySound").GetComponent<AudioSource>().Play();
        }
    }
    IEnumerator LoadNextScene()
    {
        yield return new WaitForSeconds(0);

        GameObject.Find("InputField").GetComponent<CanvasGroup>().alpha = 0f;
        GameObject.Find("loadingText").GetComponent<CanvasGroup>().alpha = 1f;
        Application.LoadLevel("1");
    }
}
