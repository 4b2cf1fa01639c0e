using UnityEngine;

// arco iris: los animales que lo tocan lo mueven con AlterTransform
public class arco : PhotonSyncedBehaviour
{
}
