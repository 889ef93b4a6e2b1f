// Plain stand-in for the Unity engine (no Unity here): Unity's legacy networking between the peers of one process.
// Each peer is one Engine; no sockets and no addresses. What a peer receives (callbacks, RPCs, instantiations, state)
// is queued for that peer and delivered in its own NetworkUpdate, while it is Engine.Current. The master server's
// host list is the only state shared by the whole process; everything else belongs to a peer's Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum RPCMode { Server = 0, Others = 1, All = 2, OthersBuffered = 5, AllBuffered = 6 }

	public enum MasterServerEvent { HostListReceived = 4 }

	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15 }

	public enum NetworkDisconnection { Disconnected = 19 }

	public struct NetworkMessageInfo { }

	public class NetworkPlayer
	{
		internal readonly int index;

		internal NetworkPlayer (int index)
		{
			this.index = index;
		}
	}

	public class HostData
	{
		public string gameName;
		public string comment;
		internal string gameType;
		internal Engine server;
	}

	// Written by the owner's OnSerializeNetworkView, read back in the same order by the other peers'.
	public class BitStream
	{
		readonly List<object> values;
		readonly bool writing;
		int read;

		internal BitStream (bool writing, List<object> values)
		{
			this.writing = writing;
			this.values = values;
		}

		public bool isWriting { get { return writing; } }

		public void Serialize (ref Vector3 value) { Pass(ref value); }
		public void Serialize (ref Quaternion value) { Pass(ref value); }
		public void Serialize (ref int value) { Pass(ref value); }

		void Pass<T> (ref T value)
		{
			if (writing) values.Add(value);
			else if (read < values.Count) value = (T)values[read++];
		}
	}

	public static class MasterServer
	{
		// The master server: one host list for every peer of the process.
		static readonly List<HostData> hosts = new List<HostData>();

		public static void RegisterHost (string gameTypeName, string gameName)
		{
			RegisterHost(gameTypeName, gameName, "");
		}

		public static void RegisterHost (string gameTypeName, string gameName, string comment)
		{
			Engine engine = Engine.Current;
			if (!engine.netIsServer) {
				engine.Log("It's not possible to register a host until it is running as a server.");
				return;
			}
			HostData host = hosts.FirstOrDefault(h => h.server == engine);
			if (host == null) {
				host = new HostData { server = engine };
				hosts.Add(host);
			}
			host.gameType = gameTypeName;
			host.gameName = gameName;
			host.comment = comment;
		}

		public static void UnregisterHost ()
		{
			Remove(Engine.Current);
		}

		internal static void Remove (Engine server)
		{
			hosts.RemoveAll(h => h.server == server);
		}

		public static void RequestHostList (string gameTypeName)
		{
			Engine engine = Engine.Current;
			engine.netHostType = gameTypeName;
			engine.NetPost(engine, NetMessage.Call("OnMasterServerEvent", MasterServerEvent.HostListReceived, true));
		}

		public static HostData[] PollHostList ()
		{
			Engine engine = Engine.Current;
			return hosts.Where(h => h.gameType == engine.netHostType).ToArray();
		}
	}

	public static class Network
	{
		public static NetworkConnectionError InitializeServer (int connections, int listenPort, bool useNat)
		{
			Engine engine = Engine.Current;
			engine.netIsServer = true;
			engine.netPlayer = new NetworkPlayer(0);
			engine.NetPost(engine, NetMessage.Call("OnServerInitialized", null, false));
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect (HostData hostData)
		{
			Engine engine = Engine.Current, server = hostData.server;
			if (!server.netIsServer || server == engine) {
				engine.Log("The connection request to " + hostData.gameName + " failed.");
				return NetworkConnectionError.ConnectionFailed;
			}
			engine.netServer = server;
			engine.netPlayer = new NetworkPlayer(server.netNextPlayer++);
			server.netClients.Add(engine);
			engine.NetPost(engine, NetMessage.Call("OnConnectedToServer", null, false));
			foreach (NetMessage buffered in server.netBuffer)
				engine.NetPost(engine, buffered);
			return NetworkConnectionError.NoError;
		}

		// A client leaving: the server hears OnPlayerDisconnected. The server leaving: every client is dropped,
		// its buffered messages and its host list entry go.
		public static void Disconnect ()
		{
			Engine engine = Engine.Current;
			if (engine.netIsServer) {
				foreach (Engine client in engine.netClients) {
					client.netServer = null;
					client.NetDropSession();
					engine.NetPost(client, NetMessage.Call("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true));
				}
				engine.netClients.Clear();
				engine.netBuffer.Clear();
				engine.netIsServer = false;
				MasterServer.Remove(engine);
				engine.NetDropSession();
			} else if (engine.netServer != null) {
				Engine server = engine.netServer;
				server.netClients.Remove(engine);
				engine.NetPost(server, NetMessage.Call("OnPlayerDisconnected", engine.netPlayer, true));
				engine.netServer = null;
				engine.NetDropSession();
				engine.NetPost(engine, NetMessage.Call("OnDisconnectedFromServer", NetworkDisconnection.Disconnected, true));
			}
		}

		// On the server the connected clients, on a client the server.
		public static NetworkPlayer[] connections {
			get {
				Engine engine = Engine.Current;
				if (engine.netIsServer) return engine.netClients.Select(c => c.netPlayer).ToArray();
				if (engine.netServer != null) return new NetworkPlayer[] { engine.netServer.netPlayer };
				return new NetworkPlayer[0];
			}
		}

		public static bool HavePublicAddress ()
		{
			return false;
		}

		// Clones the prefab here, owned by this peer; every other peer (and every later joiner) clones its own prefab
		// of the same name with the same view ids.
		public static Object Instantiate (Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			GameObject original = prefab as GameObject;
			if (original == null) throw new ArgumentException("The prefab you want to instantiate is null.");
			Engine engine = Engine.Current;
			string id = "net:" + engine.netPlayer.index + "." + engine.netNextView++;
			GameObject copy = engine.NetClone(original, position, rotation, id, true);
			if (engine.netConnected)
				engine.NetSend(new NetMessage { kind = NetMessage.Spawn, name = original.name, position = position, rotation = rotation, viewId = id, scene = engine.loadedLevelName }, true);
			return copy;
		}

		// Host API: the start program registers every prefab it builds for a peer, so that a Network.Instantiate from
		// another peer can clone this peer's own prefab of that name.
		public static void RegisterPrefab (GameObject prefab)
		{
			Engine.Current.netPrefabs[prefab.name] = prefab;
		}
	}

	internal sealed class NetMessage
	{
		internal const int Callback = 0, Rpc = 1, Spawn = 2, State = 3;
		internal int kind;
		internal string name;			// callback, RPC or prefab name
		internal object arg;
		internal bool hasArg;
		internal object[] args;
		internal string viewId;
		internal string scene;			// the sender's scene
		internal string queuedIn;		// the receiver's scene when it was queued
		internal Vector3 position;
		internal Quaternion rotation;
		internal List<object> values;

		internal static NetMessage Call (string name, object arg, bool hasArg)
		{
			return new NetMessage { kind = Callback, name = name, arg = arg, hasArg = hasArg };
		}

		internal NetMessage To (string receiverScene)
		{
			NetMessage copy = (NetMessage)MemberwiseClone();
			copy.queuedIn = receiverScene;
			return copy;
		}
	}

	public sealed partial class Engine
	{
		internal sealed class NetIdentity
		{
			internal string id;
			internal bool instantiated, mine;
		}

		internal readonly List<NetMessage> netInbox = new List<NetMessage>();
		internal readonly List<NetMessage> netBuffer = new List<NetMessage>();
		internal readonly List<Engine> netClients = new List<Engine>();
		internal readonly Dictionary<string, GameObject> netPrefabs = new Dictionary<string, GameObject>();
		readonly Dictionary<NetworkView, NetIdentity> netViews = new Dictionary<NetworkView, NetIdentity>();
		readonly HashSet<string> netDeadViews = new HashSet<string>();
		internal Engine netServer;
		internal bool netIsServer;
		internal NetworkPlayer netPlayer = new NetworkPlayer(-1);
		internal int netNextPlayer = 1, netNextView;
		internal string netHostType;

		internal bool netConnected { get { return netIsServer || netServer != null; } }

		// Every peer of this one's session: a server's clients; a client's server and the server's other clients.
		List<Engine> NetPeers ()
		{
			if (netIsServer) return netClients.ToList();
			List<Engine> peers = new List<Engine>();
			if (netServer != null) {
				peers.Add(netServer);
				peers.AddRange(netServer.netClients.Where(c => c != this));
			}
			return peers;
		}

		internal void NetPost (Engine to, NetMessage message)
		{
			NetMessage copy = message.To(to.loadedLevelName);
			if (copy.kind == NetMessage.State) to.netInbox.RemoveAll(m => m.kind == NetMessage.State && m.viewId == copy.viewId);
			to.netInbox.Add(copy);
		}

		// To every other peer; a buffered message is kept by the server for the peers that join later.
		internal void NetSend (NetMessage message, bool buffered)
		{
			foreach (Engine peer in NetPeers())
				NetPost(peer, message);
			if (buffered) (netIsServer ? this : netServer).netBuffer.Add(message);
		}

		internal void NetDropSession ()
		{
			netInbox.RemoveAll(m => m.kind != NetMessage.Callback);
			netDeadViews.Clear();
		}

		internal NetIdentity NetIdentityOf (NetworkView view)
		{
			NetIdentity identity;
			if (!netViews.TryGetValue(view, out identity)) {
				// A scene view: known on every peer by its object's path in the scene.
				string path = view.gameObject.name + "#" + view.gameObject.components.OfType<NetworkView>().ToList().IndexOf(view);
				for (Transform t = view.transform.parent; t != null; t = t.parent)
					path = t.gameObject.name + "/" + path;
				identity = new NetIdentity { id = path };
				netViews[view] = identity;
			}
			return identity;
		}

		NetworkView NetFindView (string id)
		{
			foreach (GameObject go in objects)
				foreach (Component c in go.components)
					if (c is NetworkView && !c.destroyed && NetIdentityOf((NetworkView)c).id == id) return (NetworkView)c;
			return null;
		}

		static IEnumerable<NetworkView> NetViewsIn (GameObject go)
		{
			foreach (Component c in go.components)
				if (c is NetworkView) yield return (NetworkView)c;
			foreach (Transform child in go.transform.children)
				foreach (NetworkView view in NetViewsIn(child.gameObject))
					yield return view;
		}

		// Network.Instantiate's copy: its views get their ids before anything of it wakes up.
		internal GameObject NetClone (GameObject prefab, Vector3 position, Quaternion rotation, string id, bool mine)
		{
			bool wasLoading = loading;
			GameObject copy;
			loading = true;
			try {
				copy = Clone(prefab, position, rotation);
			} finally {
				loading = wasLoading;
			}
			int index = 0;
			foreach (NetworkView view in NetViewsIn(copy).ToList())
				netViews[view] = new NetIdentity { id = id + "#" + index++, instantiated = true, mine = mine };
			if (!loading && copy.activeInHierarchy) AwakeHierarchy(copy);
			return copy;
		}

		// Runs the [RPC] methods of that name on every script of the view's GameObject.
		internal void NetInvokeRPC (NetworkView view, string name, object[] args)
		{
			bool found = false;
			foreach (MonoBehaviour mb in view.gameObject.components.OfType<MonoBehaviour>().ToList()) {
				MethodInfo method = Messages.Find(mb.GetType(), name).FirstOrDefault(m => m.IsDefined(typeof(RPC), true));
				if (method == null || mb.destroyed) continue;
				found = true;
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = new object[parameters.Length];
				try {
					if (parameters.Length != args.Length) throw new ArgumentException();
					for (int i = 0; i < values.Length; i++)
						values[i] = NetConvert(args[i], parameters[i].ParameterType);
				} catch (Exception) {
					Log("Sending RPC '" + name + "' failed because the parameters don't match the rpc declaration in " + mb.GetType().Name + ".");
					continue;
				}
				Messages.Invoke(mb, method, values);
			}
			if (!found) Log("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + view.gameObject.name + "'");
		}

		static object NetConvert (object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt32(value));
			return Convert.ChangeType(value, type);
		}

		static void NetSerialize (MonoBehaviour mb, BitStream stream)
		{
			MethodInfo method = Messages.Find(mb.GetType(), "OnSerializeNetworkView").FirstOrDefault(m => m.GetParameters().Length == 2);
			if (method != null) Messages.Invoke(mb, method, new object[] { stream, new NetworkMessageInfo() });
		}

		partial void NetworkUpdate ()
		{
			// What arrived: delivered in order; a message for a view this peer has not loaded yet waits for it.
			int count = netInbox.Count;
			for (int i = 0; i < netInbox.Count && count-- > 0; ) {
				NetMessage message = netInbox[i];
				NetworkView view = null;
				bool ready = true, drop = false;
				if (message.kind != NetMessage.Callback) {
					if (message.scene != loadedLevelName) ready = false;
					else if (message.kind != NetMessage.Spawn) {
						view = NetFindView(message.viewId);
						ready = view != null;
					}
					drop = netDeadViews.Contains(message.viewId ?? "") || (!ready && message.kind == NetMessage.State);
				}
				if (!ready && !drop) {
					i++;
					continue;
				}
				netInbox.RemoveAt(i);
				if (!drop) NetDeliver(message, view);
			}

			// The owner's observed Transform or script, sent to the other peers.
			List<Engine> peers = NetPeers();
			if (peers.Count == 0) return;
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (NetworkView view in go.components.OfType<NetworkView>().ToList()) {
						if (!view.enabled || view.observed == null || !view.isMine) continue;
						List<object> values = new List<object>();
						Transform t = view.observed as Transform;
						if (t != null) {
							values.Add(t.position);
							values.Add(t.rotation);
						} else if (view.observed is MonoBehaviour) NetSerialize((MonoBehaviour)view.observed, new BitStream(true, values));
						NetMessage state = new NetMessage { kind = NetMessage.State, viewId = NetIdentityOf(view).id, scene = loadedLevelName, values = values };
						foreach (Engine peer in peers)
							NetPost(peer, state);
					}
		}

		void NetDeliver (NetMessage message, NetworkView view)
		{
			if (message.kind == NetMessage.Callback) {
				foreach (Component c in ActiveComponents(typeof(MonoBehaviour)).ToList())
					if (!c.destroyed) Messages.Call((MonoBehaviour)c, message.name, message.arg, message.hasArg);
			} else if (message.kind == NetMessage.Rpc) {
				NetInvokeRPC(view, message.name, message.args);
			} else if (message.kind == NetMessage.Spawn) {
				GameObject prefab;
				if (netPrefabs.TryGetValue(message.name, out prefab)) NetClone(prefab, message.position, message.rotation, message.viewId, false);
				else Log("Network.Instantiate failed: no prefab named '" + message.name + "' was registered on this peer.");
			} else {
				Transform t = view.observed as Transform;
				if (t != null && message.values.Count == 2) {
					t.position = (Vector3)message.values[0];
					t.rotation = (Quaternion)message.values[1];
				} else if (view.observed is MonoBehaviour) NetSerialize((MonoBehaviour)view.observed, new BitStream(false, message.values));
			}
		}

		partial void LevelLoaded ()
		{
			foreach (GameObject go in objects)
				foreach (NetworkView view in go.components.OfType<NetworkView>())
					NetIdentityOf(view);
			// Waiting messages for another scene, or left over from an earlier visit of this one, have no view any more.
			netInbox.RemoveAll(m => m.kind != NetMessage.Callback && (m.scene != loadedLevelName || m.queuedIn == m.scene));
		}

		partial void ObjectDestroyed (GameObject go)
		{
			foreach (NetworkView view in go.components.OfType<NetworkView>()) {
				NetIdentity identity;
				if (!netViews.TryGetValue(view, out identity)) continue;
				if (identity.instantiated) netDeadViews.Add(identity.id);
				netViews.Remove(view);
			}
		}
	}
}
