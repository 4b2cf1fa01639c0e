using UnityEngine;
using System.Collections;

public class caption : MonoBehaviour {

    // esconde el caption tras T segundos; un caption nuevo reinicia la cuenta
    public void HideMe(int T)
    {
        StopAllCoroutines();
        StartCoroutine(HideMeYield(T));
    }

    IEnumerator HideMeYield(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GetComponent<CanvasGroup>().alpha = 0;
    }
}
