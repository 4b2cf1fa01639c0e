// Stand-in for the MiniMap asset's MapMarker: Create() puts this object's marker on the map, Destroy() takes it off.
using UnityEngine;

public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public bool isActive;
    public Sprite shownSprite; // the sprite of the marker on the map (null while off the map)

    public void Create()
    {
        shownSprite = markerSprite;
        MapCanvasController map = MapCanvasController.Instance;
        if (map != null && !map.markers.Contains(this)) map.markers.Add(this);
    }

    public void Destroy()
    {
        shownSprite = null;
        MapCanvasController map = MapCanvasController.Instance;
        if (map != null) map.markers.Remove(this);
    }

    void OnDestroy() { Destroy(); }
}
