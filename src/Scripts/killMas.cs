/*
 * Shows a one-shot particle effect sized by the parent mainPlayer's countGrow, then removes itself
 * after two seconds. It expects its parent to carry a mainPlayer component.
 */
using System.Collections;
using UnityEngine;

public class killMas : MonoBehaviour
{
    private void Start()
    {
        float countGrow = this.transform.parent.gameObject.GetComponent<mainPlayer>().countGrow;
        // Below 15 the size is 1.5, from 15 up to 30 it is 3, and from 30 up it is 6.
        if (countGrow < 15.0)
            this.GetComponent<ParticleSystem>().startSize = 1.5f;
        else if (countGrow >= 15.0 && countGrow < 30.0)
            this.GetComponent<ParticleSystem>().startSize = 3f;
        else if (countGrow >= 30.0)
            this.GetComponent<ParticleSystem>().startSize = 6f;
        this.GetComponent<ParticleSystem>().Emit(1);
        this.StartCoroutine(this.DestroyMe());
    }

    private IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(2f);
        Object.Destroy(this.gameObject);
    }
}
