using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Hosting, joining, names and the full room, through the menu's own HostGame and JoinGame on loopback ports
public class NetworkTests
{
    [Fact]
    public void HostingGoesToTheLobbyOrSaysItCouldNotStart()
    {
        Engine.Reset();
        NetworkControl control = Program.Open(new string[] { "host", (++Play.port).ToString(), "Ann" });

        Assert.True(control.isNetworkActive);
        Assert.Equal(1, PlayerPrefs.GetInt("isHost"));
        Assert.Equal(2, PlayerPrefs.GetInt("maxPlayers"));
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Play.Until(() => control.numPlayers == 1);

        // On a port in use, hosting ends instead of waiting for ever
        TcpListener taken = new TcpListener(IPAddress.Loopback, ++Play.port);
        taken.Start();
        Engine.Reset();
        Task<NetworkControl> again = Task.Run(() => Program.Open(new string[] { "host", Play.port.ToString(), "Ann" }));
        Assert.True(again.Wait(5000));
        Assert.False(again.Result.isNetworkActive);
        taken.Stop();
    }

    [Fact]
    public void JoiningReachesTheLobbyOrSaysItCouldNotConnect()
    {
        Engine.Reset();
        NetworkServer.Listen("127.0.0.1", ++Play.port);
        Program.Open(new string[] { "join", "127.0.0.1", Play.port.ToString(), "Bob" });
        Play.Until(() => SceneManager.GetActiveScene().name == "Lobby");

        Engine.Reset();
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            NetworkControl control = Program.Open(new string[] { "join", "127.0.0.1", (++Play.port).ToString(), "Bob" });
            Play.Until(() => !control.isNetworkActive);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("Could not connect!", output.ToString());
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ATakenNameGetsAStarAndEveryNameStartsAtZero()
    {
        NetworkClient other;
        NetworkControl control = Play.Host("Ann", out other);
        Assert.Equal(new string[] { "name Ann*" }, Play.heard);

        control.SetupHostMonologue(1);
        Play.Until(() => Play.heard.Count == 2);
        Assert.Contains("\nAnn with 0 points!\nAnn* with 0 points!\n", Play.heard[1]);
    }

    [Fact]
    public void DuringTheShowANewcomerIsDroppedOnceTheRoomIsFull()
    {
        Engine.Reset();
        NetworkControl host = new GameObject().AddComponent<NetworkControl>();
        HostGame menu = new GameObject().AddComponent<HostGame>();
        menu.slider = new GameObject();
        menu.slider.AddComponent<Slider>().value = 3;
        menu.portField = new GameObject();
        menu.portField.AddComponent<InputField>().text = (++Play.port).ToString();
        menu.networkController = host;
        Engine.Frame();
        menu.saveSettings();
        Play.Join("Bob");
        Play.Join("Cy");
        Play.Until(() => host.numPlayers == 3);
        Assert.Equal(3, host.getMaxPlayers());

        host.SwitchSceneTo("IBCARD");
        Play.Join("Di");
        Play.Wait();
        Assert.Equal(3, host.numPlayers);

        host.SwitchSceneTo("Lobby");
        Play.Join("Di");
        Play.Until(() => host.numPlayers == 4);
    }
}
