using UnityEngine;

// corazón permanente: los animales lo mueven con AlterTransform
public class vidaPermanent : PhotonSyncedBehaviour {
}
