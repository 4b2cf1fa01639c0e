using UnityEngine;

// los hijos de este objeto son los puntos de aparición; él mismo es el centro del prado
public class spawnPoints : MonoBehaviour
{
    static spawnPoints Instance;

    void Awake()
    {
        Instance = this;
    }

    public static Transform GetSpawnPoint()
    {
        return Instance.transform.GetChild(Random.Range(0, Instance.transform.childCount));
    }

    public static Vector3 GetLookAtPoint()
    {
        return Instance.transform.position;
    }
}
