// A stand-in for the Unity engine: UNet's host, clients and messages over loopback TCP.
// Plain: other players' objects are not copied to other clients, and transforms are not kept in step.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class MsgType
    {
        public const short Owner = 4;
        public const short AddPlayer = 37;
        public const short Scene = 39;
        public const short Highest = 47;
    }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value)
        {
            Value = value;
        }

        public uint Value { get; private set; }
    }

    public class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
        }

        public virtual void Deserialize(NetworkReader reader)
        {
        }
    }

    public class NetworkWriter
    {
        MemoryStream stream = new MemoryStream();
        BinaryWriter writer;

        public NetworkWriter()
        {
            writer = new BinaryWriter(stream);
        }

        public void Write(string value)
        {
            writer.Write(value ?? "");
        }

        public void Write(NetworkInstanceId value)
        {
            writer.Write(value.Value);
        }

        public void Write(Vector3 value)
        {
            writer.Write(value.x);
            writer.Write(value.y);
            writer.Write(value.z);
        }

        public byte[] ToArray()
        {
            return stream.ToArray();
        }
    }

    public class NetworkReader
    {
        BinaryReader reader;

        public NetworkReader(byte[] buffer)
        {
            reader = new BinaryReader(new MemoryStream(buffer));
        }

        public string ReadString()
        {
            return reader.ReadString();
        }

        public NetworkInstanceId ReadNetworkId()
        {
            return new NetworkInstanceId(reader.ReadUInt32());
        }

        public Vector3 ReadVector3()
        {
            return new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
    }

    public class NetworkMessage
    {
        public NetworkConnection conn;
        public NetworkReader reader;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            TMsg msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }
    }

    // One socket; its thread only queues what it reads, for the frame loop to hand on in the order sent
    public class NetworkConnection
    {
        public int connectionId;
        public bool isReady;
        internal TcpClient tcp;
        internal bool closed;
        internal Action lost;
        Dictionary<short, NetworkMessageDelegate> handlers;

        internal NetworkConnection(TcpClient tcp, Dictionary<short, NetworkMessageDelegate> handlers, int connectionId)
        {
            this.tcp = tcp;
            this.handlers = handlers;
            this.connectionId = connectionId;
            tcp.NoDelay = true;
        }

        internal void Receive()
        {
            new Thread(() =>
            {
                BinaryReader reader = new BinaryReader(tcp.GetStream());
                try
                {
                    while (true)
                    {
                        short msgType = reader.ReadInt16();
                        byte[] body = reader.ReadBytes(reader.ReadInt32());
                        Engine.Post(() => Handle(msgType, body));
                    }
                }
                catch (Exception)
                {
                }
                Engine.Post(() =>
                {
                    if (!closed)
                    {
                        Disconnect();
                        if (lost != null) lost();
                    }
                });
            }) { IsBackground = true }.Start();
        }

        void Handle(short msgType, byte[] body)
        {
            NetworkMessageDelegate handler;
            if (!closed && handlers.TryGetValue(msgType, out handler))
            {
                handler(new NetworkMessage { conn = this, reader = new NetworkReader(body) });
            }
        }

        internal bool Send(short msgType, MessageBase msg)
        {
            NetworkWriter body = new NetworkWriter();
            msg.Serialize(body);
            byte[] bytes = body.ToArray();
            MemoryStream packet = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(packet);
            writer.Write(msgType);
            writer.Write(bytes.Length);
            writer.Write(bytes);
            try
            {
                tcp.GetStream().Write(packet.ToArray(), 0, (int)packet.Length);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            closed = true;
            tcp.Close();
        }

        public override string ToString()
        {
            return "connectionId: " + connectionId + " isReady: " + isReady;
        }
    }

    public class NetworkClient
    {
        public NetworkConnection connection;
        internal NetworkManager manager;
        Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();

        public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public void Connect(string serverIp, int serverPort)
        {
            TcpClient tcp = new TcpClient();
            try
            {
                // This blocks the frame until the socket connects or is refused, whereas UNet's
                // Connect returns at once. Either outcome reaches the manager only through
                // Engine.Post.
                tcp.Connect(serverIp, serverPort);
            }
            catch (SocketException)
            {
                Engine.Post(() => { if (manager != null) manager.ClientFailed(); });
                return;
            }
            NetworkConnection conn = new NetworkConnection(tcp, handlers, 1);
            conn.lost = () => { if (manager != null) manager.StopClient(); };
            connection = conn;
            Engine.Post(() => { if (manager != null && !conn.closed) manager.ClientConnected(conn); });
            conn.Receive();
        }

        public bool Send(short msgType, MessageBase msg)
        {
            return connection.Send(msgType, msg);
        }

        public void Disconnect()
        {
            if (connection != null) connection.Disconnect();
        }
    }

    public class NetworkServer
    {
        internal static List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static NetworkManager manager;
        internal static uint spawnCount;
        static Dictionary<short, NetworkMessageDelegate> handlers = new Dictionary<short, NetworkMessageDelegate>();
        static TcpListener listener;
        static int lastConnectionId;

        public static bool Listen(string ipAddress, int serverPort)
        {
            TcpListener l;
            try
            {
                l = new TcpListener(IPAddress.Parse(ipAddress), serverPort);
                l.Start();
            }
            catch (Exception e)
            {
                Debug.Log("Could not listen on port " + serverPort + ": " + e.Message);
                return false;
            }
            listener = l;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient tcp = l.AcceptTcpClient();
                        Engine.Post(() => Accept(l, tcp));
                    }
                }
                catch (Exception)
                {
                }
            }) { IsBackground = true }.Start();
            return true;
        }

        static void Accept(TcpListener l, TcpClient tcp)
        {
            if (l != listener)
            {
                tcp.Close();
                return;
            }
            NetworkConnection conn = new NetworkConnection(tcp, handlers, ++lastConnectionId);
            conn.lost = () => connections.Remove(conn);
            if (manager != null) manager.OnServerConnect(conn);
            if (!conn.closed)
            {
                connections.Add(conn);
                conn.Receive();
            }
        }

        public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
        {
            handlers[msgType] = handler;
        }

        public static bool SendToAll(short msgType, MessageBase msg)
        {
            foreach (NetworkConnection conn in connections)
            {
                conn.Send(msgType, msg);
            }
            return true;
        }

        public static bool SendToClient(int connectionId, short msgType, MessageBase msg)
        {
            NetworkConnection conn = connections.Find(c => c.connectionId == connectionId);
            return conn != null && conn.Send(msgType, msg);
        }

        // Stops listening, closes every connection and forgets the handlers
        public static void Reset()
        {
            if (listener != null) listener.Stop();
            listener = null;
            foreach (NetworkConnection conn in connections)
            {
                conn.Disconnect();
            }
            connections.Clear();
            handlers.Clear();
            manager = null;
        }

        public static GameObject FindLocalObject(NetworkInstanceId netId)
        {
            return Engine.objects.Find(g => g.GetComponent<NetworkIdentity>() != null && g.GetComponent<NetworkIdentity>().netId.Value == netId.Value);
        }

        // The same scene object gets the same netId in every process: the count restarts with each scene
        public static void Spawn(GameObject obj)
        {
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            // Only a number is assigned; unlike UNet, nothing is sent. The object exists on a
            // client only if that process created it itself.
            if (identity != null) identity.netId = new NetworkInstanceId(++spawnCount);
        }

        // On the host's own connection the object is the local player; another client makes its own copy
        public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
        {
            conn.isReady = true;
            NetworkConnection local = manager != null && manager.client != null ? manager.client.connection : null;
            // The host's own client is a real socket here, so it is recognised by port: its local
            // port equals the remote port that the server's side of the connection sees.
            if (local != null && ((IPEndPoint)local.tcp.Client.LocalEndPoint).Port == ((IPEndPoint)conn.tcp.Client.RemoteEndPoint).Port)
            {
                player.GetComponent<NetworkIdentity>().isLocalPlayer = true;
                return true;
            }
            // UNet would register the server's object as the connection's player and spawn it on
            // clients; here the client only receives a position and rotation.
            return conn.Send(MsgType.Owner, new EngineMessage { position = player.transform.position, rotation = player.transform.rotation.eulerAngles });
        }
    }

    public class ClientScene
    {
        public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
        {
            return readyConn.Send(MsgType.AddPlayer, new EngineMessage { text = playerControllerId.ToString() });
        }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public NetworkConnection clientAuthorityOwner { get; private set; }

        public bool AssignClientAuthority(NetworkConnection conn)
        {
            // Records the owner with no check or message and returns true. UNet refuses when the
            // object already has another owner, and it notifies the client.
            clientAuthorityOwner = conn;
            return true;
        }

        public bool RemoveClientAuthority(NetworkConnection conn)
        {
            // The conn argument is ignored and the owner is always cleared, whereas UNet returns
            // false when conn is not the current owner.
            clientAuthorityOwner = null;
            return true;
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public bool isLocalPlayer { get { return GetComponent<NetworkIdentity>().isLocalPlayer; } }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public string networkAddress = "localhost";
        public int networkPort = 7777;
        public GameObject playerPrefab;
        public bool autoCreatePlayer = true;
        public NetworkClient client;
        public bool isNetworkActive;

        // The clients connected, the host's own included
        public int numPlayers { get { return NetworkServer.connections.Count; } }

        void Awake()
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public NetworkClient StartHost()
        {
            if (!NetworkServer.Listen(networkAddress, networkPort)) return null;
            NetworkServer.manager = this;
            NetworkServer.RegisterHandler(MsgType.AddPlayer, netMsg => OnServerAddPlayer(netMsg.conn, short.Parse(netMsg.ReadMessage<EngineMessage>().text)));
            return StartClient();
        }

        public NetworkClient StartClient()
        {
            client = new NetworkClient();
            client.manager = this;
            client.RegisterHandler(MsgType.Scene, OnSceneMessage);
            client.RegisterHandler(MsgType.Owner, OnOwnerMessage);
            isNetworkActive = true;
            OnStartClient(client);
            client.Connect(networkAddress, networkPort);
            return client;
        }

        public void StopHost()
        {
            NetworkServer.Reset();
            StopClient();
        }

        public void StopClient()
        {
            if (client != null) client.Disconnect();
            isNetworkActive = false;
        }

        public void ServerChangeScene(string newSceneName)
        {
            foreach (NetworkConnection conn in NetworkServer.connections)
            {
                conn.isReady = false;
                conn.Send(MsgType.Scene, new EngineMessage { text = newSceneName });
            }
            // The scene loads at once and OnServerSceneChanged runs within this same call. UNet
            // loads asynchronously and calls it only once loading finishes.
            SceneManager.LoadScene(newSceneName);
            OnServerSceneChanged(newSceneName);
        }

        // The host's own client shares the host's scene
        void OnSceneMessage(NetworkMessage netMsg)
        {
            string sceneName = netMsg.ReadMessage<EngineMessage>().text;
            if (NetworkServer.manager != this) SceneManager.LoadScene(sceneName);
            OnClientSceneChanged(netMsg.conn);
        }

        void OnOwnerMessage(NetworkMessage netMsg)
        {
            EngineMessage msg = netMsg.ReadMessage<EngineMessage>();
            GameObject player = Instantiate(playerPrefab, msg.position, Quaternion.Euler(msg.rotation));
            player.GetComponent<NetworkIdentity>().isLocalPlayer = true;
        }

        internal void ClientConnected(NetworkConnection conn)
        {
            OnClientConnect(conn);
            Broadcast("OnConnectedToServer");
        }

        internal void ClientFailed()
        {
            StopClient();
            Broadcast("OnFailedToConnect");
        }

        static void Broadcast(string message)
        {
            foreach (GameObject g in Engine.objects.ToArray())
            {
                g.SendMessage(message);
            }
        }

        public virtual void OnStartClient(NetworkClient client)
        {
        }

        public virtual void OnServerConnect(NetworkConnection conn)
        {
        }

        /// <summary>
        /// Empty here. UNet's default readies the client and, with autoCreatePlayer, asks for a
        /// player, so a subclass must do that itself.
        /// </summary>
        public virtual void OnClientConnect(NetworkConnection conn)
        {
        }

        /// <summary>
        /// Empty here, whereas UNet's default instantiates playerPrefab and calls
        /// AddPlayerForConnection.
        /// </summary>
        public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
        {
        }

        public virtual void OnServerSceneChanged(string sceneName)
        {
        }

        /// <summary>
        /// Empty here, whereas UNet's default readies the client and adds a player after a scene
        /// change.
        /// </summary>
        public virtual void OnClientSceneChanged(NetworkConnection conn)
        {
        }
    }

    // The stand-in's own messages: a scene's name, a player's controller id, or where a player stands
    class EngineMessage : MessageBase
    {
        public string text;
        public Vector3 position;
        public Vector3 rotation;

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(text);
            writer.Write(position);
            writer.Write(rotation);
        }

        public override void Deserialize(NetworkReader reader)
        {
            text = reader.ReadString();
            position = reader.ReadVector3();
            rotation = reader.ReadVector3();
        }
    }
}
