using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class MessageTests
{
    [Fact]
    public void ThrowAndPickupMessagesComeBackAsWritten()
    {
        NetworkWriter writer = new NetworkWriter();
        new ThrowMessage { nID = new NetworkInstanceId(7), dir = new Vector3(1, 2, 3), pos = new Vector3(-4, 5.5f, 6) }.Serialize(writer);
        new PickupMessage { nID = new NetworkInstanceId(9) }.Serialize(writer);

        NetworkReader reader = new NetworkReader(writer.ToArray());
        ThrowMessage thrown = new ThrowMessage();
        thrown.Deserialize(reader);
        PickupMessage picked = new PickupMessage();
        picked.Deserialize(reader);

        Assert.Equal(7u, thrown.nID.Value);
        Assert.Equal(new Vector3(1, 2, 3), thrown.dir);
        Assert.Equal(new Vector3(-4, 5.5f, 6), thrown.pos);
        Assert.Equal(9u, picked.nID.Value);
    }
}
