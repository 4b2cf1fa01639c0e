// Stand-in for Photon PUN 1's PhotonNetwork: offline mode only (PUN's own single-client mode), no server.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offline-only imitation of PUN 1. connected, connectedAndReady and isMasterClient simply mirror
/// offlineMode, and nothing ever connects to a server; in PUN these follow the real connection when
/// not offline.
/// </summary>
public static class PhotonNetwork
{
    // As in PUN: viewID / MAX_VIEW_IDS is the owner's actor number; scene views (owner 0) use ids 1..999.
    public const int MAX_VIEW_IDS = 1000;

    static bool isOfflineMode;
    static Room offlineModeRoom;
    static PhotonPlayer localPlayer = new PhotonPlayer(-1);
    static readonly Dictionary<int, PhotonView> viewList = new Dictionary<int, PhotonView>();
    static readonly Dictionary<int, int> lastUsedSubId = new Dictionary<int, int>();

    // PUN: turning offline mode on "connects" (OnConnectedToMaster) with local id -1; the offline room makes it 1.
    public static bool offlineMode
    {
        get { return isOfflineMode; }
        set
        {
            if (value == isOfflineMode) return;
            isOfflineMode = value;
            offlineModeRoom = null;
            localPlayer.ID = -1;
            if (value) Engine.Broadcast("OnConnectedToMaster");
        }
    }

    public static bool connected { get { return isOfflineMode; } }
    public static bool connectedAndReady { get { return isOfflineMode; } }
    public static bool inRoom { get { return offlineModeRoom != null; } }
    public static Room room { get { return offlineModeRoom; } }
    public static bool isMasterClient { get { return isOfflineMode; } }
    public static PhotonPlayer player { get { return localPlayer; } }
    public static PhotonPlayer[] playerList { get { return new PhotonPlayer[] { localPlayer }; } }

    // PUN offline: the room is entered at once, OnCreatedRoom then OnJoinedRoom go out before CreateRoom returns.
    public static bool CreateRoom(string roomName)
    {
        if (!isOfflineMode)
        {
            Debug.LogError("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
            return false;
        }
        if (offlineModeRoom != null)
        {
            Debug.LogError("CreateRoom failed. In offline mode you still have to leave a room to enter another.");
            return false;
        }
        offlineModeRoom = new Room(roomName);
        localPlayer.ID = 1;
        Engine.Broadcast("OnCreatedRoom");
        Engine.Broadcast("OnJoinedRoom");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        return DoInstantiate(prefabName, position, rotation, data, localPlayer.ID);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        return DoInstantiate(prefabName, position, rotation, data, 0);
    }

    static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int owner)
    {
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + (isOfflineMode ? "ConnectedToMaster" : "PeerCreated"));
            return null;
        }
        GameObject prefab = Resources.Load(prefabName) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("Failed to Instantiate prefab:" + prefabName + ". Prefab must have a PhotonView component.");
            return null;
        }
        // As PUN's DoInstantiate: the ids and data go on the prefab's views so the copies have them in Awake; restored after.
        int[] oldIds = new int[views.Length];
        object[][] oldData = new object[views.Length][];
        for (int i = 0; i < views.Length; i++)
        {
            oldIds[i] = views[i].viewID;
            oldData[i] = views[i].instantiationData;
            views[i].viewID = AllocateViewID(owner);
            views[i].instantiationData = data;
        }
        try
        {
            return (GameObject)Object.Instantiate(prefab, position, rotation);
        }
        finally
        {
            for (int i = 0; i < views.Length; i++)
            {
                views[i].viewID = oldIds[i];
                views[i].instantiationData = oldData[i];
            }
        }
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because it's null.");
            return;
        }
        PhotonView[] views = targetGo.GetComponentsInChildren<PhotonView>(true);
        if (views.Length == 0)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
            return;
        }
        foreach (PhotonView view in views) Unregister(view);
        Object.Destroy(targetGo);
    }

    // For tests: back to a fresh, disconnected PUN (no room, new local player, no view ids).
    public static void Reset()
    {
        isOfflineMode = false;
        offlineModeRoom = null;
        localPlayer = new PhotonPlayer(-1);
        viewList.Clear();
        lastUsedSubId.Clear();
    }

    // Next free id of that owner after the last one handed out (wrapping), as PUN's AllocateViewID.
    internal static int AllocateViewID(int owner)
    {
        int last;
        lastUsedSubId.TryGetValue(owner, out last);
        for (int i = 1; i < MAX_VIEW_IDS; i++)
        {
            int sub = (last + i - 1) % (MAX_VIEW_IDS - 1) + 1;
            int id = owner * MAX_VIEW_IDS + sub;
            if (FindView(id) == null)
            {
                lastUsedSubId[owner] = sub;
                return id;
            }
        }
        Debug.LogError("AllocateViewID() failed. User " + owner + " is out of subIds, as all viewIDs are used.");
        return 0;
    }

    internal static void Register(PhotonView view)
    {
        PhotonView old = FindView(view.viewID);
        if (old != null && old != view)
            Debug.LogError(string.Format("PhotonView ID duplicate found: {0}. New: {1} old: {2}.", view.viewID, view, old));
        viewList[view.viewID] = view;
    }

    internal static void Unregister(PhotonView view)
    {
        PhotonView known;
        if (viewList.TryGetValue(view.viewID, out known) && ReferenceEquals(known, view)) viewList.Remove(view.viewID);
    }

    internal static PhotonView FindView(int viewID)
    {
        PhotonView view;
        return viewList.TryGetValue(viewID, out view) && view != null ? view : null;
    }
}
