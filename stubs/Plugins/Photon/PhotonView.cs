// Stand-in for Photon PUN 1's PhotonView, Photon.MonoBehaviour and GetPhotonView(): offline, RPCs run locally at once.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour
{
    // Public fields (as PUN's) so Object.Instantiate copies them from the prefab.
    public int viewIdField;
    public int ownerId;
    public object[] instantiationDataField;

    static readonly Dictionary<Type, List<MethodInfo>> rpcMethodCache = new Dictionary<Type, List<MethodInfo>>();

    // As in PUN, setting the id also sets the owner (viewID / 1000).
    public int viewID
    {
        get { return viewIdField; }
        set { viewIdField = value; ownerId = value / PhotonNetwork.MAX_VIEW_IDS; }
    }

    public object[] instantiationData
    {
        get { return instantiationDataField; }
        set { instantiationDataField = value; }
    }

    public PhotonPlayer owner { get { return ownerId != 0 && ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; } }

    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || PhotonNetwork.isMasterClient; } }

    public static PhotonView Find(int viewID) { return PhotonNetwork.FindView(viewID); }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    // Scene views have their ids from the editor in PUN; here a scene object's view takes a free scene id when it wakes.
    void Awake()
    {
        if (viewID == 0) viewID = PhotonNetwork.AllocateViewID(0);
        PhotonNetwork.Register(this);
    }

    void OnDestroy()
    {
        PhotonNetwork.Unregister(this);
    }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return; // there are no others
        if (!this)
        {
            Debug.LogWarning("Received RPC \"" + methodName + "\" for viewID " + viewID + " but this PhotonView does not exist! Maybe GO was destroyed but RPC not cleaned up.");
            return;
        }
        ExecuteRpc(methodName, parameters ?? new object[0]);
    }

    // Like PUN's ExecuteRpc: every [PunRPC] method of that name on the object's MonoBehaviours whose parameters fit.
    void ExecuteRpc(string methodName, object[] parameters)
    {
        int found = 0, receivers = 0;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
        {
            if (mb == null) continue;
            foreach (MethodInfo method in RpcMethods(mb.GetType()))
            {
                if (method.Name != methodName) continue;
                found++;
                object[] args = MatchArguments(method.GetParameters(), parameters);
                if (args == null) continue;
                receivers++;
                try { method.Invoke(mb, args); }
                catch (TargetInvocationException e) { Debug.LogError((e.InnerException ?? e).ToString()); }
            }
        }
        if (receivers == 1) return;
        string argsString = string.Join(", ", Array.ConvertAll(parameters, p => p == null ? "null" : p.GetType().Name));
        if (found == 0)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + argsString);
        else if (receivers == 0)
            Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" that takes " + parameters.Length + " argument(s): " + argsString);
        else
            Debug.LogError("PhotonView with ID " + viewID + " has " + receivers + " methods \"" + methodName + "\" that takes " + parameters.Length + " argument(s): " + argsString + ". Should be just one?");
    }

    // Arguments for the call, or null when they do not fit. Missing trailing arguments take their declared defaults
    // (PUN itself wants every argument); a trailing PhotonMessageInfo gets the local player's info, as in PUN.
    object[] MatchArguments(ParameterInfo[] ps, object[] given)
    {
        if (given.Length > ps.Length) return null;
        for (int i = 0; i < given.Length; i++)
        {
            Type t = ps[i].ParameterType;
            object a = given[i];
            if (a != null && !t.IsInstanceOfType(a) && !(t.IsEnum && Enum.GetUnderlyingType(t) == a.GetType())) return null;
        }
        if (given.Length == ps.Length) return given;
        object[] args = new object[ps.Length];
        Array.Copy(given, args, given.Length);
        for (int i = given.Length; i < ps.Length; i++)
        {
            if (ps[i].HasDefaultValue) args[i] = ps[i].DefaultValue;
            else if (i == ps.Length - 1 && ps[i].ParameterType == typeof(PhotonMessageInfo)) args[i] = new PhotonMessageInfo(PhotonNetwork.player, this);
            else return null;
        }
        return args;
    }

    // [PunRPC] instance methods of any visibility, declared in the type or its bases; an override counts once.
    static List<MethodInfo> RpcMethods(Type type)
    {
        List<MethodInfo> methods;
        if (rpcMethodCache.TryGetValue(type, out methods)) return methods;
        methods = new List<MethodInfo>();
        var seen = new HashSet<MethodInfo>();
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (m.IsDefined(typeof(PunRPCAttribute), true) && seen.Add(m.GetBaseDefinition())) methods.Add(m);
        }
        rpcMethodCache[type] = methods;
        return methods;
    }
}

namespace Photon
{
    // Stand-in for PUN 1's Photon.MonoBehaviour: a MonoBehaviour with its object's PhotonView.
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null) pvCache = PhotonView.Get(this);
                return pvCache;
            }
        }
    }
}

public static class Extensions
{
    public static PhotonView GetPhotonView(this GameObject go) { return go.GetComponent<PhotonView>(); }
}
