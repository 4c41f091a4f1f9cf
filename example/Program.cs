// Does Unity's part for Gameshow Game: makes the menu's objects and presses its Host or Join button,
// puts into each scene, as it loads, the objects that the scripts look up, holds the walk key and
// runs the frames, printing what the screen would show.
//   dotnet run --project example -- host PORT NAME
//   dotnet run --project example -- join ADDRESS PORT NAME
using System.Threading;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// The scenes that Load treats as minigames. Any other scene gets nothing beyond the HostScene
    /// objects, and the final else in Load covers the last entry, PathRunner.
    /// </summary>
    static string[] minigames = { "Icebreakers", "Cloudfall", "RunningOfTheBowls", "TwistyWorld", "PathRunner" };
    /// <summary>
    /// The last Hostbot line printed, so that Step writes each line only once. Load clears it, so a
    /// new scene's first line prints even if it repeats one from the scene before.
    /// </summary>
    static string shown;
    /// <summary>
    /// Counts frames while the Lobby is full. Step presses Start when the count reaches exactly 25,
    /// so the press happens only once.
    /// </summary>
    static int lobbyWait;

    public static void Main(string[] args)
    {
        NetworkControl control = Open(args);
        while (Step(control))
        {
            // A 5 ms pause between frames keeps the loop from running flat out.
            Thread.Sleep(5);
        }
    }

    // The menu scene: the NetworkManager object, the name field, and the Host or Join button pressed
    public static NetworkControl Open(string[] args)
    {
        // Menu is the only other build scene besides Lobby, so LoadScene(0) opens Menu. Load is
        // subscribed first, so it also runs for Menu.
        SceneManager.buildScenes = new string[] { "Menu", "Lobby" };
        SceneManager.sceneLoaded += Load;
        SceneManager.LoadScene(0);
        // The walk axis stays at 1 for the whole run, so the walk input is never released.
        Input.SetAxis("Walk", 1);
        lobbyWait = 0;

        // The manager is created before the menu, so the host's menu script can be given both the
        // manager and its player prefab.
        NetworkControl control = new GameObject("NetworkManager").AddComponent<NetworkControl>();
        control.playerPrefab = Player();
        GameObject menu = new GameObject("Menu");
        HostGame host = null;
        JoinGame join = null;
        // Any first argument other than host counts as join. Host reads its port from args[1], and
        // join reads the address and port from args[1] and args[2]. The name is always the last
        // argument.
        if (args[0] == "host")
        {
            host = menu.AddComponent<HostGame>();
            host.slider = new GameObject("Slider");
            host.slider.AddComponent<Slider>().value = 2;
            host.portField = Field(args[1]);
            host.playerPrefab = control.playerPrefab;
            host.networkController = control;
        }
        else
        {
            join = menu.AddComponent<JoinGame>();
            join.ipField = Field(args[1]);
            join.portField = Field(args[2]);
        }
        // One frame runs before any button is pressed, so the new menu components have started
        // before they are used.
        Engine.Frame();

        // The player name is set before hosting or joining, ahead of any connection.
        control.UpdatePlayerName(args[args.Length - 1]);
        if (host != null)
        {
            host.saveSettings();
            host.goToLobby();
        }
        else
        {
            join.connectToServer();
        }
        return control;
    }

    // One frame; false once the network has stopped or the game quit
    public static bool Step(NetworkControl control)
    {
        // The frame runs before the checks below, and running comes from its result. The rest of
        // this step still runs on the frame where running turns false.
        bool running = Engine.Frame() && control.isNetworkActive;

        // The Lobby's Start button, a moment after the last player connects
        if (SceneManager.GetActiveScene().name == "Lobby" && control.isHosting() && control.numPlayers == control.getMaxPlayers() && ++lobbyWait == 25)
        {
            // The && chain increments lobbyWait only while the Lobby is active, this process is
            // hosting and every slot is filled. For example, with four slots the 25th such frame
            // after the fourth connection calls GoToHostScene.
            control.GoToHostScene();
        }

        // This stays null until the HostScene's Hostbot exists, because only active objects are
        // found.
        GameObject host = GameObject.FindWithTag("Host");
        if (host != null)
        {
            string line = host.GetComponent<Text>().text;
            // A line is printed only if the text has changed and is a whole entry of the
            // monologue. Any other text on the Hostbot is skipped.
            if (line != shown && host.GetComponent<AdvanceText>().monologue.Contains(line))
            {
                System.Console.WriteLine("Hostbot: " + line);
                shown = line;
            }
        }
        return running;
    }

    // The player prefab: what CharacterMove, CamLook and PositionTracker look up
    public static GameObject Player()
    {
        // Tagged Player so that scripts searching by tag find its active copies.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<NetworkIdentity>();
        player.AddComponent<CharacterMove>().throwingForce = 10;
        player.AddComponent<Rigidbody>();
        player.AddComponent<PositionTracker>();
        // The camera is a child, so through the parent chain it follows the player's position and
        // rotation, raised 0.8 above the root.
        GameObject view = new GameObject("Camera") { tag = "MainCamera" };
        view.transform.parent = player.transform;
        view.transform.localPosition = new Vector3(0, 0.8f, 0);
        view.AddComponent<Camera>();
        view.AddComponent<CamLook>();
        GameObject body = new GameObject("Body");
        body.transform.parent = player.transform;
        body.AddComponent<MeshRenderer>();
        // The prefab is kept inactive, so searches by name or tag never return it; Instantiate
        // makes each copy active.
        player.SetActive(false);
        // Marked to survive scene loads, because player copies are made from it in later scenes.
        Object.DontDestroyOnLoad(player);
        return player;
    }

    /// <summary>
    /// An object holding an InputField with the given text, for the menu scripts to read.
    /// </summary>
    static GameObject Field(string text)
    {
        GameObject field = new GameObject("Field");
        field.AddComponent<InputField>().text = text;
        return field;
    }

    /// <summary>
    /// A bare object with a name, tag and world position; the caller adds the components.
    /// </summary>
    static GameObject Place(string name, string tag, Vector3 position)
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.position = position;
        return g;
    }

    // Each scene's objects, as it loads
    static void Load(Scene scene, LoadSceneMode mode)
    {
        System.Console.WriteLine("== " + scene.name + " ==");
        shown = null;
        // HostScene gets the Hostbot with its text and fader, then reaches the minigame check,
        // which returns because HostScene is not in the list.
        if (scene.name == "HostScene")
        {
            GameObject host = Place("Hostbot", "Host", Vector3.zero);
            host.AddComponent<Text>();
            AdvanceText text = host.AddComponent<AdvanceText>();
            text.fader = Place("Fader", "Untagged", Vector3.zero);
            text.fader.AddComponent<Image>();
            text.fader.AddComponent<Fadein>();
        }
        if (System.Array.IndexOf(minigames, scene.name) < 0)
        {
            return;
        }

        // Whoever passes z 3 is sent to the loser's spot
        MinigameProperties properties = Place("PropertySetter", "MGProperties", Vector3.zero).AddComponent<MinigameProperties>();
        properties.jump = true;
        properties.sprint = true;
        properties.is_z_upper_limit = true;
        properties.z_upper_limit = 3;
        // The transport z of -20 matches the LoserSpawn placed just below.
        properties.z_transport = -20;
        Place("LoserSpawn", "LoserSpawn", new Vector3(0, 0, -20));
        // Four spawn points, stepping 2 in x and -1 in z: (0,0,0), (2,0,-1), (4,0,-2) and
        // (6,0,-3).
        for (int i = 0; i < 4; ++i)
        {
            Place("SpawnPoint", "spawnpoint", new Vector3(2 * i, 0, -i));
        }

        if (scene.name == "Icebreakers")
        {
            GameObject snowball = Place("Snowball", "Throwable", new Vector3(0, 1, 6));
            snowball.AddComponent<NetworkIdentity>();
            snowball.AddComponent<Rigidbody>();
            snowball.AddComponent<SphereCollider>();
            snowball.AddComponent<MeshRenderer>();
            snowball.AddComponent<LoadObject>();
        }
        else if (scene.name == "Cloudfall")
        {
            MoveAxis platform = Place("Cloud", "Ground", new Vector3(0, -1, 0)).AddComponent<MoveAxis>();
            platform.minX = -2;
            platform.maxX = 2;
            platform.speedX = 0.05f;
        }
        else if (scene.name == "RunningOfTheBowls")
        {
            Place("Bowl", "Obstacle", new Vector3(-10, 0, 0)).AddComponent<BowlMover>().speed = 0.5f;
        }
        else if (scene.name == "TwistyWorld")
        {
            Place("World", "Ground", new Vector3(0, -1, 0)).AddComponent<RandomRotator>();
        }
        else
        {
            // PathRunner is the only minigame left: a NavMeshAgent chaser starting at z -10, and a
            // Gate obstacle 5 above the ground.
            GameObject chaser = Place("Jaws", "Obstacle", new Vector3(0, 0, -10));
            chaser.AddComponent<NavMeshAgent>();
            chaser.AddComponent<FollowAgent>();
            Place("Gate", "Obstacle", new Vector3(0, 5, 2)).AddComponent<MoveObstacle>();
        }
    }
}
