using UnityEngine;

/// <summary>
/// Mina explosion behaviour.
/// </summary>
public class minaExplosionMain : minaExplosion {
    /// <summary>
    /// Set in Awake so that isMain is already true when Start and trigger callbacks run.
    /// </summary>
    private void Awake() {
        isMain = true;
    }
}
