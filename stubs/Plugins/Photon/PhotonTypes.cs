// Stand-in for Photon PUN 1's small types: PunRPC attribute, PhotonTargets, PhotonStream, PhotonMessageInfo.
using System;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Method)]
public class PunRPCAttribute : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

// Offline nothing serializes views (no other clients); kept so the scripts' OnPhotonSerializeView compiles and can be fed.
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        data = incomingData == null ? new List<object>() : new List<object>(incomingData);
    }

    public bool isWriting { get { return write; } }

    public void SendNext(object obj)
    {
        if (!write) { UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is in reading mode"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return data[currentItem++];
    }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer player, PhotonView view)
    {
        sender = player;
        photonView = view;
    }
}
