// Stand-in for the room server's client library (Photon: PhotonNetwork, PhotonView, PhotonPlayer,
// Room, PunRPC and ExitGames.Client.Photon.Hashtable), for one client in one process. This process
// is the local player; other players are entries in the room with their own properties, and their
// objects exist here only as copies that they own. RPCs run here only where they would run on this
// client; every RPC sent is kept in PhotonNetwork.Sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>A missing key reads as null.</summary>
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var v) ? v : null;
            set => base[key] = value;
        }

        /// <summary>Sets each key of the other table here, as a property update does: a null value deletes its key.</summary>
        internal void Merge(Hashtable other)
        {
            foreach (var kv in other)
                if (kv.Value == null) Remove(kv.Key); else base[kv.Key] = kv.Value;
        }
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public struct PhotonMessageInfo { }

public class PhotonStream
{
    readonly Queue<object> data = new Queue<object>();
    public bool isWriting;
    public void SendNext(object obj) => data.Enqueue(obj);
    public object ReceiveNext() => data.Dequeue();
}

public class PhotonPlayer
{
    public readonly int ID;
    public string name;
    public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();

    public PhotonPlayer(int id, string name) { ID = id; this.name = name; }

    /// <summary>Merges the keys (a null value deletes its key), then tells every behaviour with OnPhotonPlayerPropertiesChanged.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        customProperties.Merge(propertiesToSet);
        Engine.Broadcast("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
    }

    public static PhotonPlayer Find(int id) => PhotonNetwork.playerList.FirstOrDefault(p => p.ID == id);
}

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    public readonly ExitGames.Client.Photon.Hashtable customProperties = new ExitGames.Client.Photon.Hashtable();
    public int playerCount => players.Count;

    /// <summary>Merges the keys (a null value deletes its key), then tells every behaviour with OnPhotonCustomRoomPropertiesChanged.</summary>
    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet)
    {
        customProperties.Merge(propertiesToSet);
        Engine.Broadcast("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }
}

public class PhotonView : UnityEngine.MonoBehaviour
{
    public int viewID;
    /// <summary>0 for a scene object, which the master client controls.</summary>
    public int ownerId;

    public bool isMine => ownerId == PhotonNetwork.player.ID || ownerId == 0 && PhotonNetwork.isMasterClient;

    public static PhotonView Find(int viewID) => FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == viewID);

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.Sent.Add((this, methodName, target, parameters));
        if (target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
            && (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient))
            Execute(methodName, parameters);
    }

    public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
    {
        PhotonNetwork.Sent.Add((this, methodName, targetPlayer, parameters));
        if (targetPlayer == PhotonNetwork.player) Execute(methodName, parameters);
    }

    void Execute(string methodName, object[] parameters)
    {
        bool found = false;
        foreach (var component in gameObject.GetComponents<UnityEngine.MonoBehaviour>())
            foreach (var m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || m.GetCustomAttribute<PunRPC>() == null || m.GetParameters().Length != parameters.Length) continue;
                found = true;
                try { m.Invoke(component, parameters); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        if (!found) Debug.Log("RPC method '" + methodName + "' not found on the object of PhotonView " + viewID);
    }
}

public static class PhotonNetwork
{
    static int lastViewID = 1000;
    static PhotonPlayer local = new PhotonPlayer(1, "Player");

    /// <summary>Every RPC sent from this client: view, method, target (PhotonTargets or PhotonPlayer), arguments.</summary>
    public static readonly List<(PhotonView view, string method, object target, object[] args)> Sent = new List<(PhotonView, string, object, object[])>();
    public static PhotonPlayer player => local;
    public static string playerName { get => local.name; set => local.name = value; }
    public static Room room { get; private set; }
    public static PhotonPlayer[] playerList => room == null ? new PhotonPlayer[0] : room.players.ToArray();
    public static bool isMasterClient => room != null && room.master == local;
    public static double time => Time.time;

    public static bool connected { get; private set; }
    public static string gameVersion { get; private set; }

    /// <summary>Connects to the server; OnJoinedLobby is sent in the next frame.</summary>
    public static void ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        PhotonNetwork.gameVersion = gameVersion;
        Engine.Post(() => Engine.Broadcast("OnJoinedLobby"));
    }

    /// <summary>No other client here has opened a room, so the join fails in the next frame.</summary>
    public static void JoinRandomRoom() => Engine.Post(() => Engine.Broadcast("OnPhotonRandomJoinFailed"));

    /// <summary>Makes a room with this client as its master; OnJoinedRoom is sent in the next frame.</summary>
    public static void CreateRoom(string roomName)
    {
        room = new Room();
        room.players.Add(local);
        room.master = local;
        Engine.Post(() => Engine.Broadcast("OnJoinedRoom"));
    }

    /// <summary>Another player enters the room.</summary>
    public static PhotonPlayer AddPlayer(string name)
    {
        var p = new PhotonPlayer(room.players.Max(x => x.ID) + 1, name);
        room.players.Add(p);
        return p;
    }

    public static void SetMasterClient(PhotonPlayer masterClientPlayer)
    {
        room.master = masterClientPlayer;
        Engine.Broadcast("OnMasterClientSwitched", masterClientPlayer);
    }

    public static void LeaveRoom()
    {
        room = null;
        Engine.Broadcast("OnLeftRoom");
    }

    /// <summary>Out of the room and not connected, with no callback.</summary>
    public static void Disconnect()
    {
        room = null;
        connected = false;
    }

    /// <summary>The host's call: a fresh client, disconnected, that has sent nothing.</summary>
    public static void NewClient()
    {
        Disconnect();
        local = new PhotonPlayer(1, "Player");
        Sent.Clear();
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) =>
        InstantiateFor(local, prefabName, position, rotation);

    /// <summary>Builds the prefab from Resources, owned by that player: a view with a new id, then activation.</summary>
    public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        var g = Resources.Prefabs[prefabName]();
        var view = g.GetComponent<PhotonView>() ?? g.AddComponent<PhotonView>();
        view.viewID = ++lastViewID;
        view.ownerId = owner.ID;
        g.transform.position = position;
        g.transform.rotation = rotation;
        g.SetActive(true);
        return g;
    }

    public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);
}
