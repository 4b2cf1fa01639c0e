/*
 * Main-player variant of superVomito; its Awake also turns isMain on.
 */
using UnityEngine;

public class superVomitoMain : superVomito {
    void Awake()
    {
        ShouldSyncRotation = true;
        isMain = true;
    }
}
