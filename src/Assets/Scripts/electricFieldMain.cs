using UnityEngine;

/// <summary>
/// ElectricField behaviour.
/// </summary>
public class electricFieldMain : electricField {
    private void Awake() {
        isMain = true;
    }
}
