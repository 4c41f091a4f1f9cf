using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game as the example starts it: the host in this process as Ann, and another player's
// process played by a client of the test's own
static class Play
{
    // Below the ports the system hands to outgoing connections, so no client's own end holds one
    public static int port = 27310;
    /// <summary>
    /// Every message Bob's client receives through the handlers set in Join lands here, in order of
    /// arrival
    /// </summary>
    public static List<string> heard = new List<string>();

    public static NetworkControl Host(string otherName, out NetworkClient other)
    {
        // Clears the engine and the log first, so that heard[0] and the last entry belong to this
        // game alone
        Engine.Reset();
        heard.Clear();
        // Each game takes the next port, starting at 27311, so it never listens where an earlier
        // host in this run did
        NetworkControl control = Program.Open(new string[] { "host", (++port).ToString(), "Ann" });
        // Ann must be counted before Bob connects, or numPlayers == 2 could not tell his arrival
        // from hers
        Until(() => control.numPlayers == 1);
        Wait();
        other = Join(otherName);
        Until(() => control.numPlayers == 2);
        Wait();
        return control;
    }

    public static NetworkClient Join(string name)
    {
        NetworkClient client = new NetworkClient();
        client.RegisterHandler(MyMsgType.ChangeNameMessage, msg => heard.Add("name " + msg.ReadMessage<ChangeNameMessage>().newName));
        client.RegisterHandler(MyMsgType.HostTextMessage, msg => heard.Add(msg.ReadMessage<HostTextMessage>().m));
        client.RegisterHandler(MyMsgType.DropMessage, msg => heard.Add("drop"));
        client.Connect("127.0.0.1", port);
        client.Send(MyMsgType.PlayerInfo, new PlayerInfo { name = name });
        return client;
    }

    // The host's local player, once it stands in the current scene
    public static GameObject Enter(NetworkControl control, string scene)
    {
        control.SwitchSceneTo(scene);
        Until(() => control.localPlayer != null && control.localPlayer.activeInHierarchy);
        return control.localPlayer;
    }

    public static void Until(Func<bool> done)
    {
        // Up to 3000 tries with 1 ms sleeps each, so at least three seconds. The assert then fails
        // the test if the condition never came true.
        for (int i = 0; i < 3000 && !done(); ++i)
        {
            Engine.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    // Frames enough for messages to go both ways
    public static void Wait()
    {
        // Twenty frames with about 40 ms of sleep in all
        for (int i = 0; i < 20; ++i)
        {
            Engine.Frame();
            Thread.Sleep(2);
        }
    }
}
