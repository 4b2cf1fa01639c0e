using UnityEngine;

/// <summary>
/// Mina behaviour.
/// </summary>
public class minaMain : mina {
    /// <summary>
    /// Marks this as the local player's own instance before Start runs.
    /// </summary>
    private void Awake() {
        isMain = true;
    }
}
