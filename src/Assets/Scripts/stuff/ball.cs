/*
 * Remembers the object's position at Start; BackToPlaceNow moves it back there.
 */
using UnityEngine;

public class ball : MonoBehaviour
{
    Vector3 initialPos;

    // Use this for initialization
    void Start ()
    {
        initialPos = transform.position;
    }

    public void BackToPlaceNow ()
    {
        transform.position = initialPos;
    }
}
