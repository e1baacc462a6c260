// Stand-in for PUN's PhotonView: the network identity of a GameObject (viewID as the scene sets it), its RPCs,
// and its observed components' OnPhotonSerializeView, sent by the owner to the others ten times a second.
using System.Collections.Generic;
using UnityEngine;

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId; // 0: a scene object, controlled by the master client
	public List<Component> ObservedComponents = new List<Component>();

	float nextSerialize;

	// Out of a room this copy is on its own, so it controls its scene views.
	public bool isMine => ownerId == 0 ? !PhotonNetwork.inRoom || PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters);
	}

	// Calls the [PunRPC] method of that name on every behaviour of this GameObject.
	internal void Execute(string method, object[] args, PhotonPlayer sender)
	{
		if (this == null) return;
		var info = new PhotonMessageInfo(sender, this);
		bool found = false;
		foreach (var behaviour in GetComponents<MonoBehaviour>())
			found |= RemoteCall.Invoke(behaviour, method, typeof(PunRPC), args, info);
		if (!found) Debug.LogError("PhotonView " + viewID + " has no method \"" + method + "\" marked with [PunRPC] and taking these arguments.");
	}

	void Update()
	{
		if (!PhotonNetwork.inRoom || !isMine || ObservedComponents.Count == 0 || Time.time < nextSerialize) return;
		nextSerialize = Time.time + PhotonNetwork.serializeInterval;
		var values = new object[ObservedComponents.Count];
		var info = new PhotonMessageInfo(PhotonNetwork.player, this);
		for (int i = 0; i < values.Length; i++)
		{
			var stream = new PhotonStream(true, null);
			(ObservedComponents[i] as MonoBehaviour)?.CallMessage("OnPhotonSerializeView", stream, info);
			values[i] = stream.ToArray();
		}
		PhotonNetwork.SendSerialize(this, values);
	}

	internal void Deserialize(object[] values, PhotonPlayer sender)
	{
		var info = new PhotonMessageInfo(sender, this);
		for (int i = 0; i < values.Length && i < ObservedComponents.Count; i++)
			(ObservedComponents[i] as MonoBehaviour)?.CallMessage("OnPhotonSerializeView", new PhotonStream(false, (object[])values[i]), info);
	}
}
