using System.Collections.Generic;
using System.Threading;
using UnityEngine.Networking;
using Xunit;

public class ShowTests
{
    // The host with the example's scenes; Bob's process, played by the test, loses each minigame
    [Fact]
    public void TheShowRunsFiveMinigamesAndNamesTheWinner()
    {
        NetworkClient bob;
        NetworkControl control = Play.Host("Bob", out bob);
        List<string> scenes = new List<string>();
        bool spawned = false;
        // The Owner message marks Bob's player as spawned for him
        bob.RegisterHandler(MsgType.Owner, msg => spawned = true);
        bob.RegisterHandler(MsgType.Scene, msg =>
        {
            scenes.Add(msg.reader.ReadString());
            // Scenes come in threes: HostScene, then a card, then a minigame. Bob adds his player
            // at each minigame.
            if (scenes.Count % 3 == 0) ClientScene.AddPlayer(bob.connection, 0);
        });

        // Step returning false ends the show. 20000 iterations is the limit.
        for (int i = 0; i < 20000 && Program.Step(control); ++i)
        {
            if (spawned && control.localPlayer.activeInHierarchy)
            {
                // Bob loses once per minigame, only after Ann's player stands in the scene
                bob.Send(MyMsgType.PlayerLose, new PlayerLose { name = "Bob" });
                spawned = false;
            }
            Thread.Sleep(1);
        }

        Assert.False(control.isNetworkActive);
        Assert.Equal(new string[] { "HostScene", "IBCARD", "Icebreakers", "HostScene", "CFCARD", "Cloudfall", "HostScene", "ROTBCARD", "RunningOfTheBowls", "HostScene", "TWCARD", "TwistyWorld", "HostScene", "JODCARD", "PathRunner", "HostScene" }, scenes);
        Assert.Contains("\nTonight's players are Ann, Bob, so let's wish them luck!\n", Play.heard[0]);
        Assert.EndsWith("\nAnn with 4 points!\nBob with 0 points!\nAnd that means the winner is... \nAnn!\nThanks for tuning in! See you next time!", Play.heard[Play.heard.Count - 1]);
    }
}
