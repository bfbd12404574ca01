// Stand-in for Photon PUN classic (PhotonView, Photon.MonoBehaviour): RPCs run the [PunRPC] methods of the view's GameObject.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class PhotonView : Photon.MonoBehaviour
{
    internal static readonly List<PhotonView> Views = new List<PhotonView>();
    static int lastViewID;

    public int viewID { get; internal set; }
    /// <summary>Who instantiated it; null for a scene view, which belongs to the master client.</summary>
    public PhotonPlayer owner { get; internal set; }
    public object[] instantiationData { get; internal set; }

    public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner.IsLocal;

    void Awake()
    {
        viewID = ++lastViewID;
        Views.Add(this);
    }

    void OnDestroy() { Views.Remove(this); }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        parameters = parameters ?? new object[0];
        if (PhotonNetwork.room == null) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all."); return; }
        bool local = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered;
        if (target == PhotonTargets.MasterClient) local = PhotonNetwork.isMasterClient;
        if (local) Invoke(methodName, parameters);
        if (!local || target != PhotonTargets.MasterClient)
            PhotonServer.Relay(new PhotonServer.Sent(name, methodName, parameters),
                target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer);
    }

    /// <summary>Runs every method of that name marked [PunRPC] on the scripts of this GameObject; returns how many ran.</summary>
    internal int Invoke(string methodName, object[] args)
    {
        int n = 0;
        foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true) || m.GetParameters().Length != args.Length) continue;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                n++;
            }
        if (n == 0) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC]");
        return n;
    }
}

namespace Photon
{
    /// <summary>A script that reaches the PhotonView of its GameObject.</summary>
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}
