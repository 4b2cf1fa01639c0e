/*
 * Marks a misilSuper as main, keeping rotation and scale sync enabled.
 */
using UnityEngine;

/// <summary>
/// MisilSuper behaviour.
/// </summary>
public class misilSuperMain : misilSuper {
    private void Awake() {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
        isMain = true;
    }
}
