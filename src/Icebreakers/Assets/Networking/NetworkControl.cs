/*
 * Runs a networked game show as a NetworkManager. The host walks a fixed list of minigames, each
 * reached through a card scene that forwards to it after five seconds, and returns to HostScene
 * after each round. Clients send their name on connect and later report a loss or a win by name.
 * The host turns the order of those reports into placement points, builds the presenter's lines
 * and broadcasts them as one newline-joined message. OnStartClient registers every handler and
 * sets isHost, which the scoring and scene-switching paths check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NetworkControl : NetworkManager
{
    /// <summary>
    /// This is the name sent in PlayerInfo, PlayerLose and PlayerWin. OnChangeName replaces it when
    /// the server had to make it unique, so later results match the key the server uses in scores.
    /// </summary>
    private string clientName = string.Empty;
    /// <summary>
    /// Set in OnStartClient from the PlayerPrefs key isHost, where 1 means host.
    /// </summary>
    private bool isHost = false;
    private bool gameOver = false;                                          //Whether or not the game is ongoing
    private List<string> monologue;                                         //Information to pass to clients if host (GameObjects CANNOT be passed over the network! Ahhhhhhhhhhhhhhhhh)
    /// <summary>
    /// Parallel to gameNames. Index g here is the card scene NextGame loads, and gameNames[g] is
    /// the title SetupHostMonologue announces just before it, so both lists must keep the same
    /// length and order.
    /// </summary>
    private List<string> gameOrder;                                         //The order of games
    private List<string> gameNames;                                         //The full names of the minigames (For hostbot)
    private List<string> playerNames;                                       //All players, by name
    private List<string> lostPlayers;                                       //Players who have lost, given in the order they lost (Used for assigning points at a level's end)
    private List<string> loseOrder;                                         //A sorted list of all participants from the minigame (Worst to Best)
    private List<string> winOrder;                                          //Same thing as loseOrder, but stops at the first winner found. Mostly used for Running of the Bowls
    /// <summary>
    /// Keyed by the unique names added in OnPlayerInfo. Each += reads the entry first, so a name
    /// that was never registered throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, int> scores;                                 //Scores for each player
    private GameObject[] spawnPoints;                                       //Holds all spawn locations
    private GameObject mgProperties;                                        //Minigame Properties

    private bool playersCanJump;                                            //Whether or not players can jump in the current minigame
    private bool playersCanSprint;                                          //Whether or not players can sprint in the current minigame
    /// <summary>
    /// Cycles 0, 1, 2, 3, 0 in OnServerAddPlayer and resets to 0 on each scene switch.
    /// </summary>
    private int spawnPointOn = 0;                                           //Spawn point the current player will spawn at
    /// <summary>
    /// Overwritten from the PlayerPrefs key maxPlayers when this instance is the host.
    /// OnServerConnect compares it with numPlayers.
    /// </summary>
    private int maxPlayers = 2;                                             //The maximum number of players
    private string roundWinner;                                             //The winner of the most recent minigame
    public GameObject localPlayer;                                          //The client's player object
    private int gamesPlayed = 0;                                            //Number of minigames played so far
    private int cloudFallScore = 0;                                         //Number of times you've not dropped in Cloud Fall (used because its unique)
    private bool cloudFallScoreCanIncrement = true;                         //Prevent the above from incrementing a few times over one frame


    /// <summary>
    /// TotalReset repeats these same assignments, so a change here needs the matching change there.
    /// </summary>
    void Start()
    {
        gameOver = false;
        gamesPlayed = 0;

        monologue = new List<string>();
        gameOrder = new List<string>();
        gameNames = new List<string>();

        gameOrder.Add("IBCARD");
        gameOrder.Add("CFCARD");
        gameOrder.Add("ROTBCARD");
        gameOrder.Add("TWCARD");
        gameOrder.Add("JODCARD");

        gameNames.Add("Icebreakers");
        gameNames.Add("Cloudfall");
        gameNames.Add("Running of the Bowls");
        gameNames.Add("Twisty World");
        gameNames.Add("Jaws of Death");

        maxPlayers = 2;

        playersCanJump = false;
        playersCanSprint = false;

        spawnPointOn = 0;
        // Four references to this object let indices 0 to 3 resolve before UpdateLevelInfo loads
        // the scene's tagged spawn points.
        spawnPoints = new GameObject[] { gameObject, gameObject, gameObject, gameObject };

        playerNames = new List<string>();
        lostPlayers = new List<string>();
        loseOrder = new List<string>();
        winOrder = new List<string>();
        scores = new Dictionary<string, int>();

        cloudFallScore = 0;
        cloudFallScoreCanIncrement = true;
    }

    public override void OnStartClient(NetworkClient client)
    {
        /*REGISTER MESSAGES*/
        RegisterHandlers(client);


        // PlayerPrefs.GetInt returns 0 for a missing key, so with nothing stored this instance
        // acts as a client.
        if (PlayerPrefs.GetInt("isHost") == 1)
        {
            isHost = true;
            setMaxPlayers(PlayerPrefs.GetInt("maxPlayers"));
        }
        else
        {
            isHost = false;
        }
    }

    public override void OnServerConnect(NetworkConnection conn)
    {
        // A join is refused only when the player count already equals maxPlayers and the active
        // scene is not Lobby. In the Lobby it is accepted.
        if (numPlayers == maxPlayers)
        {
            if (SceneManager.GetActiveScene().name != "Lobby")
            {
                conn.Disconnect();
            }
        }
    }

    public override void OnClientConnect(NetworkConnection conn)
    {
        // Sends the chosen name as soon as the client connects. The server's OnPlayerInfo may
        // reply with a changed name.
        PlayerInfo info = new PlayerInfo();
        info.name = clientName;
        client.Send(MyMsgType.PlayerInfo, info);
    }

    public override void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
    {
        print("Adding Player " + conn);

        // Only a connection not yet marked ready gets a player here. UpdateLevelInfo runs first so
        // spawnPoints and the jump and sprint flags come from the scene now loaded.
        if (!conn.isReady)
        {
            UpdateLevelInfo();

            Transform start = spawnPoints[spawnPointOn].transform;
            print(start.position);
            var player = Instantiate(playerPrefab, start.position, start.rotation);
            // Movement abilities come from the current scene's MinigameProperties, or are false
            // when the scene has none.
            player.GetComponent<CharacterMove>().jumpEnabled = playersCanJump;
            player.GetComponent<CharacterMove>().sprintEnabled = playersCanSprint;

            spawnPointOn++;
            // Wraps after index 3: once four players have spawned, the fifth takes spawnPoints[0]
            // again.
            if (spawnPointOn > 3) spawnPointOn = 0;

            NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
        }
    }

    public override void OnServerSceneChanged(string sceneName)
    {
        // HostScene hands the current monologue to the AdvanceText on the object tagged Host and
        // network-spawns this manager's object. Card scenes schedule their minigame by method name
        // after 5 seconds, so renaming a GoTo method breaks the matching Invoke.
        if (sceneName == "HostScene")
        {
            GameObject host = GameObject.FindWithTag("Host");
            host.GetComponent<AdvanceText>().monologue = monologue;
            SpawnObject(gameObject);
        }
        else if (sceneName == "IBCARD")
        {
            Invoke("GoToIB", 5);
        }
        else if (sceneName == "CFCARD")
        {
            Invoke("GoToCF", 5);
        }
        else if (sceneName == "ROTBCARD")
        {
            Invoke("GoToROTB", 5);
        }
        else if (sceneName == "TWCARD")
        {
            Invoke("GoToTW", 5);
        }
        else if (sceneName == "JODCARD")
        {
            Invoke("GoToJOD", 5);
        }

        // Runs for every scene, so the result lists are cleared and spawn points reloaded after
        // each change.
        UpdateLevelInfo();
    }


    /// <summary>
    /// These are the targets of the delayed Invoke calls in OnServerSceneChanged. Each goes through
    /// SwitchSceneTo, so nothing happens unless this is the host with more than one player. The
    /// JODCARD card leads to the PathRunner scene.
    /// </summary>
    public void GoToIB()
    {
        SwitchSceneTo("Icebreakers");
    }

    public void GoToCF()
    {
        SwitchSceneTo("Cloudfall");
    }

    public void GoToROTB()
    {
        SwitchSceneTo("RunningOfTheBowls");
    }

    public void GoToTW()
    {
        SwitchSceneTo("TwistyWorld");
    }

    public void GoToJOD()
    {
        SwitchSceneTo("PathRunner");
    }


    public override void OnClientSceneChanged(NetworkConnection conn)
    {

        // Clients mirror the server here. HostScene gets the monologue received through
        // OnHostMessage. Any scene holding an object tagged MGProperties requests a player for
        // controller 0, while other scenes get no player from this method.
        if (SceneManager.GetActiveScene().name == "HostScene")
        {
            GameObject host = GameObject.FindWithTag("Host");
            host.GetComponent<AdvanceText>().monologue = monologue;
            SpawnObject(gameObject);
        }
        else if (GameObject.FindWithTag("MGProperties") != null)
        {
            ClientScene.AddPlayer(conn, 0);
        }
    }


    /// <summary>
    /// Resets the per-round result lists and reloads level settings. Without an MGProperties
    /// object, jump and sprint are off. spawnPoints becomes every object tagged spawnpoint in the
    /// loaded scene.
    /// </summary>
    private void UpdateLevelInfo()
    {
        GameObject properties = GameObject.FindWithTag("MGProperties");

        lostPlayers.Clear();
        loseOrder.Clear();
        winOrder.Clear();

        if (properties == null)
        {
            playersCanJump = false;
            playersCanSprint = false;
        }
        else
        {
            playersCanJump = properties.GetComponent<MinigameProperties>().jump;
            playersCanSprint = properties.GetComponent<MinigameProperties>().sprint;
        }

        spawnPoints = GameObject.FindGameObjectsWithTag("spawnpoint");
    }

    public void SwitchSceneTo(string s)
    {
        // Only the host switches scenes, and only with at least two players; otherwise the call
        // does nothing.
        if (isHost && (numPlayers > 1))
        {
            spawnPointOn = 0;

            lostPlayers.Clear();
            loseOrder.Clear();
            winOrder.Clear();

            // The monologue is built and broadcast before ServerChangeScene, so clients already
            // hold the text when HostScene loads.
            if (s == "HostScene")
            {
                SetupHostMonologue(gamesPlayed);
            }

            ServerChangeScene(s);
        }
    }

    // g is the current number of games played
    public void SetupHostMonologue(int g)
    {
        // Picks the script from g: 0 gives the introduction, gameOrder.Count (5) gives the finale
        // and sets gameOver, and any other value reports round g and announces gameNames[g].
        // Trace: after the first minigame gamesPlayed is 1, so the text reads round 1 done and On
        // to Cloudfall, matching the CFCARD that NextGame loads next.
        List<string> t = new List<string>();

        if (g == 0)
        {
            t.Add("Hello everyone, and welcome to Gameshow Game!");
            t.Add("I\'m your host, Hostbot.");

            string players = "Tonight\'s players are";
            foreach (string name in playerNames)
            {
                // Every name is followed by a comma, so players A and B give: Tonight's players
                // are A, B, so let's wish them luck!
                players += " " + name + ",";
            }

            players += " so let\'s wish them luck!";
            t.Add(players);
            t.Add("Up first, we have Icebreakers!");
        }
        else if (g == gameOrder.Count)
        {
            gameOver = true;

            t.Add("There you have it, folks! Our final scores are...");

            foreach (KeyValuePair<string, int> score in scores)
            {
                t.Add(score.Key + " with " + score.Value + " points!");
            }

            t.Add("And that means the winner is... ");

            //Determine winner (Player with highest score)
            List<string> winners = new List<string>();
            // Ties are kept: with A 3, B 5 and C 5 the list ends as B, C and the line reads B and
            // C!. Since highest starts at 0, players on 0 join the list until a higher score
            // clears it. An empty scores leaves winners empty, and winners[0] then throws.
            int highest = 0;
            foreach (KeyValuePair<string, int> score in scores)
            {
                if (score.Value > highest)
                {
                    winners.Clear();
                    winners.Add(score.Key);
                    highest = score.Value;
                }
                else if (score.Value == highest)
                {
                    winners.Add(score.Key);
                }
            }

            string win = winners[0];
            for (int i = 1; i < winners.Count; ++i)
            {
                win += (" and " + winners[i]);
            }
            win += "!";
            t.Add(win);

            t.Add("Thanks for tuning in! See you next time!");
        }
        else
        {
            t.Add("That's that! With round " + g + " done, our current scores are...");

            foreach (KeyValuePair<string, int> score in scores)
            {
                t.Add(score.Key + " with " + score.Value + " points!");
            }

            t.Add("On to " + gameNames[g] + "!");
        }

        monologue = t;

        //Pass info to clients
        HostTextMessage msg = new HostTextMessage();
        // The wire format is HOST, then each line after a newline: Hi and Bye become
        // HOST\nHi\nBye. OnHostMessage splits on newlines and drops the first piece, so monologue
        // lines must not contain newlines themselves.
        string message = "HOST";
        foreach (string m in monologue)
        {
            message += "\n" + m;
        }
        msg.m = message;
        NetworkServer.SendToAll(MyMsgType.HostTextMessage, msg);
    }

    public void setMaxPlayers(int i)
    {
        maxPlayers = i;
    }

    public int getMaxPlayers()
    {
        return maxPlayers;
    }

    public void UpdatePlayerName(string s)
    {
        clientName = s;
    }

    public void SpawnObject(GameObject g)
    {
        NetworkServer.Spawn(g);
    }

    public void GoToHostScene()
    {
        SwitchSceneTo("HostScene");
    }

    public void TotalReset()
    {
        // Restores the Start state in place, clearing lists rather than replacing them, then stops
        // networking as host or client according to isHost.
        gamesPlayed = 0;

        gameOver = false;
        monologue.Clear();
        gameOrder.Clear();
        gameNames.Clear();

        gameOrder.Add("IBCARD");
        gameOrder.Add("CFCARD");
        gameOrder.Add("ROTBCARD");
        gameOrder.Add("TWCARD");
        gameOrder.Add("JODCARD");

        gameNames.Add("Icebreakers");
        gameNames.Add("Cloudfall");
        gameNames.Add("Running of the Bowls");
        gameNames.Add("Twisty World");
        gameNames.Add("Jaws of Death");

        playersCanJump = false;
        playersCanSprint = false;

        spawnPointOn = 0;
        spawnPoints = new GameObject[] { gameObject, gameObject, gameObject, gameObject };

        playerNames.Clear();
        lostPlayers.Clear();
        loseOrder.Clear();
        winOrder.Clear();

        scores.Clear();

        cloudFallScore = 0;
        cloudFallScoreCanIncrement = true;

        if (isHost) StopHost();
        else StopClient();
    }

    //Client sends these functions
    public void SendLoseMessage()
    {
        // Reports this client's loss by name. The server looks the name up in scores, so
        // clientName must already hold any starred name set by OnChangeName.
        PlayerLose msg = new PlayerLose();
        msg.name = clientName;
        client.Send(MyMsgType.PlayerLose, msg);
    }

    public void SendWinMessage()
    {
        // Works like SendLoseMessage but for finishing; the host appends the name to winOrder.
        PlayerWin msg = new PlayerWin();
        msg.name = clientName;
        client.Send(MyMsgType.PlayerWin, msg);
    }

    public void SendPickupMessage(NetworkInstanceId nID)
    {
        // Asks the server for authority over the networked object with this id. The server replies
        // with a DropMessage if another client already holds it.
        PickupMessage msg = new PickupMessage();
        msg.nID = nID;
        client.Send(MyMsgType.PickupMessage, msg);
    }

    public void SendThrowMessage(NetworkInstanceId nID, Vector3 throwVec, Vector3 throwPos)
    {
        // Returns the held object to the server with the release position and the velocity to give
        // it.
        var msg = new ThrowMessage();
        msg.nID = nID;
        msg.dir = throwVec;
        msg.pos = throwPos;
        client.Send(MyMsgType.ThrowMessage, msg);
    }

    public void SendChangeNameMessage(int clientID, string newName)
    {
        // This and SendDropMessage are server-to-client messages addressed by connection id.
        var msg = new ChangeNameMessage();
        msg.newName = newName;
        NetworkServer.SendToClient(clientID, MyMsgType.ChangeNameMessage, msg);
    }

    public void SendDropMessage(int clientID)
    {
        var msg = new DropMessage();
        NetworkServer.SendToClient(clientID, MyMsgType.DropMessage, msg);
    }

    //Register all client and server handlers here!
    public void RegisterHandlers(NetworkClient client)
    {
        // Every message type gets the same handler on the client and on NetworkServer, so
        // whichever side receives a message runs it. The lose and win handlers do nothing unless
        // isHost is set.
        client.RegisterHandler(MyMsgType.PlayerInfo, OnPlayerInfo);
        NetworkServer.RegisterHandler(MyMsgType.PlayerInfo, OnPlayerInfo);

        client.RegisterHandler(MyMsgType.PlayerLose, OnPlayerLose);
        NetworkServer.RegisterHandler(MyMsgType.PlayerLose, OnPlayerLose);

        client.RegisterHandler(MyMsgType.PickupMessage, OnPickupMessage);
        NetworkServer.RegisterHandler(MyMsgType.PickupMessage, OnPickupMessage);

        client.RegisterHandler(MyMsgType.ThrowMessage, OnThrowMessage);
        NetworkServer.RegisterHandler(MyMsgType.ThrowMessage, OnThrowMessage);

        client.RegisterHandler(MyMsgType.ChangeNameMessage, OnChangeName);
        NetworkServer.RegisterHandler(MyMsgType.ChangeNameMessage, OnChangeName);

        client.RegisterHandler(MyMsgType.DropMessage, OnDropMessage);
        NetworkServer.RegisterHandler(MyMsgType.DropMessage, OnDropMessage);

        client.RegisterHandler(MyMsgType.HostTextMessage, OnHostMessage);
        NetworkServer.RegisterHandler(MyMsgType.HostTextMessage, OnHostMessage);

        client.RegisterHandler(MyMsgType.PlayerWin, OnPlayerWin);
        NetworkServer.RegisterHandler(MyMsgType.PlayerWin, OnPlayerWin);
    }

    //Called on the server when a client connects
    public void OnPlayerInfo(NetworkMessage netMsg)
    {
        PlayerInfo info = netMsg.ReadMessage<PlayerInfo>();
        string name = info.name;

        bool changed = false;
        // Appends * until the name is unused: Sam, with Sam and Sam* already taken, becomes Sam**.
        // This also keeps scores.Add from throwing on a duplicate key.
        while (playerNames.Contains(name))
        {
            name = name + "*";
            changed = true;
        }

        // Only a client whose name was changed is told its new name.
        if (changed)
        {
            SendChangeNameMessage(netMsg.conn.connectionId, name);
        }

        playerNames.Add(name);
        scores.Add(name, 0);
    }

    //On the server if someone loses
    public void OnPlayerLose(NetworkMessage msg)
    {
        // Only the host scores; on other instances the message is not read.
        if (isHost)
        {
            PlayerLose info = msg.ReadMessage<PlayerLose>();
            lostPlayers.Add(info.name);
            if (SceneManager.GetActiveScene().name == "Cloudfall")
            {
                // In Cloudfall each loser gains cloudFallScore, which rises by 1 one second after
                // a loss that found the flag set. Trace: losses at 0 s and 0.5 s both score 0, the
                // counter becomes 1 at 1 s, and a loss at 3 s scores 1 and schedules the next
                // rise.
                scores[info.name] += cloudFallScore;

                if (cloudFallScoreCanIncrement)
                {
                    Invoke("IncrementCFScore", 1.0f);
                    cloudFallScoreCanIncrement = false;
                }
            }

            // With all but one player out, scenes other than Cloudfall and RunningOfTheBowls end.
            // The one name not in lostPlayers wins, and points follow loseOrder from 0 upward.
            // Trace with three players where B then C lose: loseOrder B, C, A gives B 0, C 1 and A
            // 2.
            if (lostPlayers.Count == (numPlayers - 1))
            {
                if (SceneManager.GetActiveScene().name != "Cloudfall" && SceneManager.GetActiveScene().name != "RunningOfTheBowls")
                {
                    //If Icebreakers
                    string winner = string.Empty;
                    foreach (string n in playerNames)
                    {
                        if (!lostPlayers.Contains(n))
                        {
                            winner = n;
                        }
                    }

                    foreach (string n in lostPlayers)
                    {
                        loseOrder.Add(n);
                    }
                    loseOrder.Add(winner);

                    int score = 0;
                    foreach (string n in loseOrder)
                    {
                        scores[n] += score;
                        score += 1;
                    }

                    // The monologue is built now with the current gamesPlayed and built again when
                    // SwitchSceneTo loads HostScene one second later.
                    SetupHostMonologue(gamesPlayed);
                    Invoke("GoToHostScene", 1.0f);
                }
            }
            else if (lostPlayers.Count == numPlayers)
            {
                //If Cloudfall
                if (SceneManager.GetActiveScene().name == "Cloudfall")
                {
                    SetupHostMonologue(gamesPlayed);
                    Invoke("GoToHostScene", 4.0f);
                }


            }

            //If Running of the Bowls
            if (SceneManager.GetActiveScene().name == "RunningOfTheBowls" && lostPlayers.Count + winOrder.Count == numPlayers)
            {
                //Determine the losers and put them in loseOrder
                foreach (string n in lostPlayers)
                {
                    loseOrder.Add(n);
                }

                for (int i = winOrder.Count; i > 0; --i)
                {
                    loseOrder.Add(winOrder[i - 1]);
                }

                int score = 0;
                foreach (string n in loseOrder)
                {
                    scores[n] += score;
                    score += 1;
                }

                SetupHostMonologue(gamesPlayed);
                Invoke("GoToHostScene", 1.0f);
            }



        }
    }

    //If a player wins
    public void OnPlayerWin(NetworkMessage msg)
    {
        if (isHost)
        {
            PlayerWin info = msg.ReadMessage<PlayerWin>();
            // Settles the round the same way as the RunningOfTheBowls branch of OnPlayerLose, when
            // the last player still outstanding is a finisher. This handler does not check the
            // scene.
            winOrder.Add(info.name);

            //All players have finished somehow
            if (lostPlayers.Count + winOrder.Count == numPlayers)
            {
                //Determine the losers and put them in loseOrder
                foreach (string n in lostPlayers)
                {
                    loseOrder.Add(n);
                }

                for (int i = winOrder.Count; i > 0; --i)
                {
                    loseOrder.Add(winOrder[i - 1]);
                }

                int score = 0;
                foreach (string n in loseOrder)
                {
                    scores[n] += score;
                    score += 1;
                }

                SetupHostMonologue(gamesPlayed);
                Invoke("GoToHostScene", 1.0f);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from OnPlayerLose. Setting the flag again lets the next
    /// Cloudfall loss schedule another one-second step.
    /// </summary>
    public void IncrementCFScore()
    {
        cloudFallScore += 1;
        cloudFallScoreCanIncrement = true;
    }

    public void OnPickupMessage(NetworkMessage msg)
    {
        NetworkConnection sender = msg.conn;
        PickupMessage message = msg.ReadMessage<PickupMessage>();
        GameObject pickedUp = NetworkServer.FindLocalObject(message.nID);
        // Authority goes to the sender only when no client owns the object. While held, the object
        // has no gravity, stops moving and has its sphere collider off. Otherwise the sender is
        // told to drop its reference.
        if (pickedUp.GetComponent<NetworkIdentity>().clientAuthorityOwner == null)
        {
            pickedUp.GetComponent<NetworkIdentity>().RemoveClientAuthority(null);
            pickedUp.GetComponent<Rigidbody>().useGravity = false;
            pickedUp.GetComponent<Rigidbody>().velocity = Vector3.zero;
            pickedUp.GetComponent<SphereCollider>().enabled = false;
            pickedUp.GetComponent<NetworkIdentity>().AssignClientAuthority(sender);
        }
        else
        {
            print("Already in use");
            SendDropMessage(msg.conn.connectionId);
        }
    }

    public void OnThrowMessage(NetworkMessage msg)
    {
        NetworkConnection sender = msg.conn;
        ThrowMessage message = msg.ReadMessage<ThrowMessage>();

        GameObject thrown = NetworkServer.FindLocalObject(message.nID);
        Vector3 throwVec = message.dir;
        Vector3 throwPos = message.pos;

        // Reverses a pickup: the sender loses authority and gravity and the collider come back.
        // The object is placed at the release point before it gets the throw velocity, so the
        // throw starts where the client let go.
        thrown.GetComponent<NetworkIdentity>().RemoveClientAuthority(sender);
        thrown.GetComponent<Rigidbody>().useGravity = true;
        thrown.GetComponent<SphereCollider>().enabled = true;
        thrown.transform.position = throwPos;
        thrown.GetComponent<Rigidbody>().velocity = throwVec;

    }

    public void OnChangeName(NetworkMessage msg)
    {
        ChangeNameMessage newName = msg.ReadMessage<ChangeNameMessage>();
        clientName = newName.newName;
    }

    public void OnDropMessage(NetworkMessage msg)
    {
        // Clears the local player's held object after the server refused a pickup. localPlayer
        // must be assigned before this message arrives.
        localPlayer.GetComponent<CharacterMove>().throwable = null;
    }

    public void OnHostMessage(NetworkMessage msg)
    {
        HostTextMessage lines = msg.ReadMessage<HostTextMessage>();
        string[] splits = lines.m.Split(new char[] { '\n' });
        List<string> tempMonologue = new List<string>();
        // Starts at 1 to skip the HOST tag that SetupHostMonologue puts before the first line.
        for (int i = 1; i < splits.Length; ++i)
        {
            tempMonologue.Add(splits[i]);
        }

        monologue = tempMonologue;
    }

    public void NextGame()
    {
        if (isHost)
        {
            if (gameOver)
            {
                StopHost();
            }
            else
            {
                // After the finale has set gameOver, the next call stops hosting. Otherwise
                // gamesPlayed is raised before the switch, so the monologue after this minigame
                // counts it as finished, and the card at the old count loads.
                int temp = gamesPlayed;
                gamesPlayed += 1;
                SwitchSceneTo(gameOrder[temp]);


            }
        }
    }

    public bool isHosting()
    {
        return isHost;
    }

}
