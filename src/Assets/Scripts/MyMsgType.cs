/*
 * Holds the custom network message ids and their payload classes. The ids sit above
 * MsgType.Highest, so they stay clear of the built-in ones. Each message class writes its fields
 * in Serialize and reads them back in the same order in Deserialize, so the two methods must be
 * changed together.
 */
using UnityEngine;
using UnityEngine.Networking;

public class MyMsgType
{

    /// <summary>
    /// Each id must stay unique and match on every peer, or messages reach the wrong handler.
    /// </summary>
    public static short PlayerInfo = MsgType.Highest + 1;
    public static short PlayerLose = MsgType.Highest + 2;
    public static short PickupMessage = MsgType.Highest + 3;
    public static short ThrowMessage = MsgType.Highest + 4;
    public static short ChangeNameMessage = MsgType.Highest + 5;
    public static short DropMessage = MsgType.Highest + 6;
    public static short HostTextMessage = MsgType.Highest + 7;
    public static short PlayerWin = MsgType.Highest + 8;
}


/// <summary>
/// PlayerInfo, PlayerLose and PlayerWin share the same layout: a single name string.
/// </summary>
public class PlayerInfo : MessageBase
{
    public string name;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(name);
    }

    public override void Deserialize(NetworkReader reader)
    {
        name = reader.ReadString();
    }
}

public class PlayerLose : MessageBase
{
    public string name;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(name);
    }

    public override void Deserialize(NetworkReader reader)
    {
        name = reader.ReadString();
    }
}

public class PlayerWin : MessageBase
{
    public string name;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(name);
    }

    public override void Deserialize(NetworkReader reader)
    {
        name = reader.ReadString();
    }
}

public class PickupMessage : MessageBase
{
    public NetworkInstanceId nID;
    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(nID);
    }

    public override void Deserialize(NetworkReader reader)
    {
        // ReadNetworkId reads the value written by writer.Write(nID).
        nID = reader.ReadNetworkId();
    }
}

public class ThrowMessage : MessageBase
{
    public NetworkInstanceId nID;
    public Vector3 dir;
    public Vector3 pos;
    public override void Serialize(NetworkWriter writer)
    {
        // The order here is id, direction, then position; Deserialize must read in the same order.
        writer.Write(nID);
        writer.Write(dir);
        writer.Write(pos);
    }

    public override void Deserialize(NetworkReader reader)
    {
        nID = reader.ReadNetworkId();
        dir = reader.ReadVector3();
        pos = reader.ReadVector3();
    }

}

public class ChangeNameMessage : MessageBase
{
    public string newName;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(newName);
    }

    public override void Deserialize(NetworkReader reader)
    {
        newName = reader.ReadString();
    }
}


/// <summary>
/// Has no fields, so the message carries only its id.
/// </summary>
public class DropMessage : MessageBase
{
    
}

/// <summary>
/// m is the single string written and read by this message.
/// </summary>
public class HostTextMessage : MessageBase
{
    public string m;

    public override void Serialize(NetworkWriter writer)
    {
        writer.Write(m);
    }

    public override void Deserialize(NetworkReader reader)
    {
        m = reader.ReadString();
    }
}
