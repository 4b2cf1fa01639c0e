/*
 * Marks a misil as main while keeping rotation and scale sync.
 */
using UnityEngine;

/// <summary>
/// Misil behaviour.
/// </summary>
public class misilMain : misil {
    private void Awake() {
        ShouldSyncRotation = true;
        ShouldSyncScale = true;
        isMain = true;
    }
}
