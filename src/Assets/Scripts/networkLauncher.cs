/*
 * At level start, switches PUN to offline mode and creates a room. OnJoinedRoom then stores the
 * local name and zero kills, and spawns mainPlayer at a random spawn point.
 */
using UnityEngine;

// inicio del nivel 1: sala offline y el player local
public class networkLauncher : MonoBehaviour
{
    void Start()
    {
        PhotonNetwork.offlineMode = true;
        PhotonNetwork.CreateRoom("yolo");
    }

    void OnJoinedRoom()
    {
        PhotonNetwork.player.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "name", PlayerPrefs.GetString("myName") }, { "kills", 0 } });

        Transform spawnPoint = spawnPoints.GetSpawnPoint();
        PhotonNetwork.Instantiate("mainPlayer", spawnPoint.position, spawnPoint.rotation, 0);
    }
}
