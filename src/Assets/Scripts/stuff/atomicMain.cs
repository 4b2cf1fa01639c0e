using UnityEngine;

public class atomicMain : atomic {

    // Use this for initialization
    void Awake () {
        // This Awake is the one that runs for atomicMain, so rotation sync is set again here.
        ShouldSyncRotation = true;
        isMain = true;
    }
}
