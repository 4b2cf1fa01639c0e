using UnityEngine;

/// <summary>
/// Boomerang behaviour.
/// </summary>
public class boomerangMain : boomerang {
    private void Awake() {
        isMain = true;
    }
}
