using UnityEngine;

/// <summary>
/// Food behaviour: el sprite viene en instantiationData[0].
/// </summary>
public class food : PhotonSyncedBehaviour {
    void Start() {
        GetComponent<SpriteRenderer>().sprite = mainGame.GetSprite((int)photonView.instantiationData[0]);
    }
}
