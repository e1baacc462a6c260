// Stand-in for UNET's NetworkBehaviour: the networked script's flags and start callbacks, and two helpers for
// the game's weaver-style CallCmd/CallRpc methods, sent through NetworkTransport.
using System;

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		public bool isServer { get; internal set; }
		public bool isClient { get; internal set; }
		public bool isLocalPlayer { get; internal set; }
		public bool hasAuthority { get; internal set; }

		public virtual void OnStartClient() { }
		public virtual void OnStartLocalPlayer() { }
		public virtual void OnNetworkDestroy() { } // called when the network removes this object

		internal uint netId; // the object's identity, assigned by the server

		public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
		public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

		// Sends the [Command] method to the server's copy of this object.
		protected void SendCommand(string method, params object[] args)
		{
			NetworkTransport.SendCommand(this, method, args);
		}

		// Sends the [ClientRpc] method to this object on every client.
		protected void SendRPC(string method, params object[] args)
		{
			NetworkTransport.SendRpc(this, method, args);
		}

		// Runs a received command or RPC on this object.
		internal void Call(string method, Type marker, object[] args)
		{
			if (this == null) return;
			if (!RemoteCall.Invoke(this, method, marker, args))
				Debug.LogError(GetType().Name + " has no method \"" + method + "\" marked [" + marker.Name.Replace("Attribute", "") + "] taking these arguments.");
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute { }
}
