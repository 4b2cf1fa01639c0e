using UnityEngine;

/// <summary>
/// Saw behaviour.
/// </summary>
public class sawMain : saw {
    private void Awake() {
        isMain = true;
    }
}
