// Plain stand-in for the Unity engine (no Unity here): NetworkView, the network identity of a GameObject. RPCs go to
// the [RPC] methods of the scripts on its GameObject on the peers the mode names; the observed Transform or script
// is sent from the owner to the other peers every network update.
namespace UnityEngine
{
	public sealed class NetworkView : Behaviour
	{
		public Component observed;

		// Scene views belong to the server; a network-instantiated view belongs to the peer that instantiated it.
		public bool isMine {
			get {
				Engine engine = gameObject.engine;
				Engine.NetIdentity identity = engine.NetIdentityOf(this);
				return identity.instantiated ? identity.mine : engine.netServer == null;
			}
		}

		public void RPC (string name, RPCMode mode, params object[] args)
		{
			Engine engine = gameObject.engine;
			if (!engine.netConnected) {
				engine.Log("Can't send RPC function since no connection was started");
				return;
			}
			NetMessage message = new NetMessage { kind = NetMessage.Rpc, name = name, args = args, viewId = engine.NetIdentityOf(this).id, scene = engine.loadedLevelName };
			if (mode == RPCMode.Server) {
				if (engine.netIsServer) engine.NetInvokeRPC(this, name, args);
				else engine.NetPost(engine.netServer, message);
				return;
			}
			engine.NetSend(message, mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered);
			if (mode == RPCMode.All || mode == RPCMode.AllBuffered) engine.NetInvokeRPC(this, name, args);
		}
	}
}
