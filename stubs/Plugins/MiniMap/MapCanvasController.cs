// Stand-in for the MiniMap asset's MapCanvasController: no drawing, it keeps the player it follows and the markers it shows.
using System.Collections.Generic;
using UnityEngine;

public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance;

    public Transform playerTransform;
    // Markers put on the map by MapMarker.Create(), each with its shownSprite; as in the asset, one whose isActive is
    // false stays hidden (the local player's own: the map is centred on playerTransform instead).
    public List<MapMarker> markers = new List<MapMarker>();

    void Awake() { Instance = this; }

    void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }
}
