// Stand-in for Photon PUN 1's PhotonPlayer, Room and ExitGames' Hashtable: properties live locally (offline mode).
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    // Photon's Hashtable: a Dictionary<object, object> whose indexer gives null for a missing key.
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int size) : base(size) { }

        public new object this[object key]
        {
            get { object value; return TryGetValue(key, out value) ? value : null; }
            set { base[key] = value; }
        }

        // The string-keyed entries only (PUN's StripToStringKeys).
        internal Hashtable StripToStringKeys()
        {
            var result = new Hashtable();
            foreach (KeyValuePair<object, object> entry in this)
                if (entry.Key is string) result[entry.Key] = entry.Value;
            return result;
        }

        // Adds/replaces the given entries; a null value removes the key (PUN's Merge + StripKeysWithNullValues).
        internal void MergeStripNulls(Hashtable props)
        {
            foreach (KeyValuePair<object, object> entry in props)
            {
                if (entry.Value == null) Remove(entry.Key);
                else this[entry.Key] = entry.Value;
            }
        }
    }
}

public class PhotonPlayer
{
    public int ID { get; internal set; }
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public PhotonPlayer(int id) { ID = id; }

    /// <summary>
    /// Unlike PUN's, which also takes optional expectedValues and webForward arguments, this stub
    /// takes only the properties and merges them locally at once.
    /// </summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        ExitGames.Client.Photon.Hashtable props = propertiesToSet.StripToStringKeys();
        CustomProperties.MergeStripNulls(props);
        Engine.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { new object[] { this, props } });
    }

    public override string ToString() { return "#" + ID.ToString("00"); }
}

public class Room
{
    public readonly string name;
    public readonly ExitGames.Client.Photon.Hashtable CustomProperties = new ExitGames.Client.Photon.Hashtable();

    public Room(string roomName) { name = roomName; }

    /// <summary>
    /// As with the player, this stub has no expectedValues or webForward arguments, so there is no
    /// check-and-set.
    /// </summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        ExitGames.Client.Photon.Hashtable props = propertiesToSet.StripToStringKeys();
        CustomProperties.MergeStripNulls(props);
        Engine.Broadcast("OnPhotonCustomRoomPropertiesChanged", (object)props);
    }
}
