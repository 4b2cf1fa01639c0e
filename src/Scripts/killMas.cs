using System.Collections;
using UnityEngine;

public class killMas : MonoBehaviour
{
    private void Start()
    {
        float countGrow = this.transform.parent.gameObject.GetComponent<mainPlayer>().countGrow;
        if ((double) countGrow < 15.0)
            this.GetComponent<ParticleSystem>().startSize = 1.5f;
        else if ((double) countGrow >= 15.0 && (double) countGrow < 30.0)
            this.GetComponent<ParticleSystem>().startSize = 3f;
        else if ((double) countGrow >= 30.0)
            this.GetComponent<ParticleSystem>().startSize = 6f;
        this.GetComponent<ParticleSystem>().Emit(1);
        this.StartCoroutine(this.DestroyMe());
    }

    private IEnumerator DestroyMe()
    {
        yield return (object) new WaitForSeconds(2f);
        Object.Destroy((Object) this.gameObject);
    }
}
