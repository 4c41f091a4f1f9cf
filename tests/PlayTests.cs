using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using Xunit;

// NetworkControl as the program joins it: the host as Ann, and Bob's process played by the test
public class PlayTests
{
    NetworkClient bob;
    NetworkControl control;

    /// <summary>
    /// xUnit builds the class anew for each test, so every test gets its own host and its own Bob
    /// </summary>
    public PlayTests()
    {
        control = Play.Host("Bob", out bob);
        // Starts every test with Walk released, whatever the test before it left held
        Input.SetAxis("Walk", 0);
    }

    bool Arrived(string scene)
    {
        return SceneManager.GetActiveScene().name == scene && control.localPlayer != null && control.localPlayer.activeInHierarchy;
    }

    static Collider Thing(string tag)
    {
        // A bare tagged collider is enough to be the other side of OnTriggerEnter
        return new GameObject(tag) { tag = tag }.AddComponent<Collider>();
    }

    [Fact]
    public void PlayersSpawnAtTheSpawnPointsInTurn()
    {
        GameObject me = Play.Enter(control, "Icebreakers");
        ClientScene.AddPlayer(bob.connection, 0);
        Play.Until(() => GameObject.FindGameObjectsWithTag("Player").Length == 2);
        // Bob's player is taken to be the second one found, the one spawned after Ann's
        GameObject other = GameObject.FindGameObjectsWithTag("Player")[1];
        Play.Wait();

        Assert.Equal(Vector3.zero, me.transform.position);
        // Spawn points are handed out in turn: Ann at the origin, Bob at (2, 0, -1)
        Assert.Equal(new Vector3(2, 0, -1), other.transform.position);
        Assert.True(me.GetComponent<CharacterMove>().jumpEnabled);
        Assert.True(other.GetComponent<CharacterMove>().sprintEnabled);
        // Child 1's renderer is hidden on the local player only. Child 0, the view, is active only
        // on the local player.
        Assert.False(me.transform.GetChild(1).GetComponent<MeshRenderer>().enabled);
        Assert.True(other.transform.GetChild(1).GetComponent<MeshRenderer>().enabled);
        Assert.True(me.GetComponent<CharacterMove>().isMe());
        Assert.False(other.GetComponent<CharacterMove>().isMe());
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(other.transform.GetChild(0).gameObject.activeInHierarchy);
    }

    [Fact]
    public void TheLocalPlayerWalksSprintsJumpsRidesAndLooks()
    {
        GameObject me = Play.Enter(control, "Cloudfall");
        Transform body = me.transform;
        Input.SetAxis("Walk", 1);
        Engine.Frame();
        // One walking frame moves 0.16 along z
        Assert.Equal(0.16f, body.position.z, 3);
        Input.SetAxis("Strafe", 1);
        Engine.Frame();
        // Walk plus strafe is scaled back to the same length, so z gains only 0.16 × √2/2 ≈ 0.113,
        // for 0.273
        Assert.Equal(0.16f + 0.16f * Mathf.Sqrt(2) / 2, body.position.z, 3);
        Input.SetAxis("Strafe", 0);
        Input.SetAxis("Sprint", 1);
        Engine.Frame();
        // A sprinting frame adds about 0.3: 0.273 + 0.3 ≈ 0.573
        Assert.Equal(0.573f, body.position.z, 3);
        Assert.True(Camera.main.fieldOfView > 60);
        me.GetComponent<CharacterMove>().sprintEnabled = false;
        Engine.Frame();
        // With sprint disabled the Sprint axis is ignored and the step falls back to 0.16: 0.573 +
        // 0.16 = 0.733
        Assert.Equal(0.733f, body.position.z, 3);
        Input.SetAxis("Walk", 0);

        me.GetComponent<CharacterMove>().jumpEnabled = false;
        Input.SetAxis("Jump", 1);
        Engine.Frame();
        Assert.Equal(0, me.GetComponent<Rigidbody>().velocity.y);
        me.GetComponent<CharacterMove>().jumpEnabled = true;
        Engine.Frame();
        Assert.Equal(8, me.GetComponent<Rigidbody>().velocity.y);
        me.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Engine.Frame();
        // Holding Jump does not launch the player again once the velocity is zeroed
        Assert.Equal(0, me.GetComponent<Rigidbody>().velocity.y);
        Input.SetAxis("Jump", 0);

        Transform cloud = GameObject.FindWithTag("Ground").transform;
        // Touching the ground from above makes the player ride it: the body's x moves by exactly
        // the cloud's x change
        me.SendMessage("OnCollisionStay", new Collision(cloud.gameObject, Vector3.up));
        float cloudX = cloud.position.x;
        float bodyX = body.position.x;
        Engine.Frame();
        Assert.NotEqual(bodyX, body.position.x);
        Assert.Equal(cloud.position.x - cloudX, body.position.x - bodyX, 3);

        Transform view = body.GetChild(0);
        PauseMenu pause = new GameObject().AddComponent<PauseMenu>();
        // canv is the menu's own object, so Pause shows it and Resume hides it
        pause.canv = pause.gameObject;
        pause.gameObject.SetActive(false);
        view.GetComponent<CamLook>().pauseMenu = pause.gameObject;
        Input.SetAxis("Mouse X", 6);
        Input.SetAxis("Mouse Y", 100);
        Input.SetAxis("Pause", 1);
        Engine.Frame();
        // Mouse X of 6 turns the body 30 degrees in one frame
        Assert.Equal(30, body.rotation.eulerAngles.y, 2);
        // Mouse Y of 100 is held at a pitch of -89 degrees, which is stored as 271
        Assert.Equal(271, view.localRotation.eulerAngles.x, 2);
        Assert.True(pause.gameObject.activeInHierarchy);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        pause.Resume();
        Assert.False(pause.gameObject.activeInHierarchy);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);

        Input.SetAxis("Mouse X", 0);
        // Mouse X is zeroed first so that only setLookDir sets the yaw
        view.GetComponent<CamLook>().setLookDir(Quaternion.Euler(0, 90, 0));
        Engine.Frame();
        Assert.Equal(90, body.rotation.eulerAngles.y, 2);
        pause.QuitToMenu();
        Assert.False(control.isNetworkActive);
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        pause.QuitToDesktop();
        // After QuitToDesktop the engine runs no more frames
        Assert.False(Engine.Frame());
    }

    [Fact]
    public void LossesAndWinsScoreEachMinigameItsWay()
    {
        control.NextGame();
        Play.Until(() => Arrived("Icebreakers"));
        GameObject me = control.localPlayer;
        me.SendMessage("OnTriggerEnter", Thing("Obstacle"));
        me.SendMessage("OnTriggerEnter", Thing("Obstacle"));
        // The second hit sends the player back to (0, 0, -20). Ann losing Icebreakers gives Bob
        // the point.
        Assert.Equal(new Vector3(0, 0, -20), me.transform.position);
        Play.Until(() => SceneManager.GetActiveScene().name == "HostScene");
        Assert.Contains("\nAnn with 0 points!\nBob with 1 points!\nOn to Cloudfall!", Play.heard[Play.heard.Count - 1]);

        // Cloudfall: whoever falls a second later scores a point more
        control.NextGame();
        Play.Until(() => Arrived("Cloudfall"));
        bob.Send(MyMsgType.PlayerLose, new PlayerLose { name = "Bob" });
        Play.Wait();
        // Bob falls first. After 40 frames Ann walks off as well, gains the point and brings the
        // score to 1–1.
        for (int i = 0; i < 40; ++i) Engine.Frame();
        Input.SetAxis("Walk", 1);
        Play.Until(() => SceneManager.GetActiveScene().name == "HostScene");
        Assert.Contains("\nAnn with 1 points!\nBob with 1 points!\n", Play.heard[Play.heard.Count - 1]);
        Input.SetAxis("Walk", 0);

        // Running of the Bowls: ranked by the order of finishing
        control.NextGame();
        Play.Until(() => Arrived("RunningOfTheBowls"));
        bob.Send(MyMsgType.PlayerWin, new PlayerWin { name = "Bob" });
        Play.Wait();
        // Bob finishes first and scores. Ann, second, scores nothing: 1–2.
        control.localPlayer.SendMessage("OnTriggerEnter", Thing("ROTBFinish"));
        Play.Until(() => SceneManager.GetActiveScene().name == "HostScene");
        Assert.Contains("\nAnn with 1 points!\nBob with 2 points!\n", Play.heard[Play.heard.Count - 1]);
    }

    [Fact]
    public void ASnowballIsPickedUpThrownAndRefusedToASecondTaker()
    {
        GameObject me = Play.Enter(control, "Icebreakers");
        GameObject snowball = GameObject.FindWithTag("Throwable");
        NetworkIdentity id = snowball.GetComponent<NetworkIdentity>();
        snowball.transform.position = new Vector3(0, 0.8f, 3);
        Input.SetAxis("Interact", 1);
        Play.Until(() => id.clientAuthorityOwner != null);
        // The held ball's collider stays off until the ball is thrown
        Assert.False(snowball.GetComponent<SphereCollider>().enabled);

        bob.Send(MyMsgType.PickupMessage, new PickupMessage { nID = id.netId });
        NetworkConnection owner = id.clientAuthorityOwner;
        Play.Until(() => Play.heard.Contains("drop"));
        // A second taker is answered with a drop, and the first owner keeps authority
        Assert.Same(owner, id.clientAuthorityOwner);

        Input.SetAxis("Interact", 0);
        // Interact must be released for a frame, so the next press throws instead of holding on
        Engine.Frame();
        Input.SetAxis("Interact", 1);
        Play.Until(() => id.clientAuthorityOwner == null);
        Assert.Equal(new Vector3(0, 0, 10), snowball.GetComponent<Rigidbody>().velocity);
        // Thrown from 1.5 in front of the player at 10 along z, with gravity turned back on
        Assert.Equal(new Vector3(0, 0.8f, 1.5f), snowball.transform.position);
        Assert.True(snowball.GetComponent<Rigidbody>().useGravity);
        Assert.Null(me.GetComponent<CharacterMove>().throwable);
    }

    [Fact]
    public void ASceneChangerSwitchesTheScene()
    {
        GameObject me = Play.Enter(control, "Icebreakers");
        Collider changer = Thing("SceneChanger");
        changer.gameObject.AddComponent<DebugGoToScene>().sceneName = "TwistyWorld";
        me.SendMessage("OnTriggerEnter", changer);
        // The switch happens inside the trigger call, so it is checked without another frame
        Assert.Equal("TwistyWorld", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheChaserHeadsForTheNearestPlayerAndSpeedsUpToFifteen()
    {
        Play.Enter(control, "PathRunner");
        ClientScene.AddPlayer(bob.connection, 0);
        Play.Until(() => GameObject.FindGameObjectsWithTag("Player").Length == 2);
        GameObject other = GameObject.FindGameObjectsWithTag("Player")[1];
        FollowAgent chaser = GameObject.Find("Jaws").GetComponent<FollowAgent>();
        NavMeshAgent agent = chaser.GetComponent<NavMeshAgent>();
        float distance = (other.transform.position - chaser.transform.position).magnitude;
        Engine.Frame();

        Assert.Same(other, chaser.target);
        Assert.True(agent.speed > 3.5f);
        Assert.True((other.transform.position - chaser.transform.position).magnitude < distance);
        // Just below 15: one frame reaches the top speed, and the next must not raise it
        agent.speed = 14.999f;
        Engine.Frame();
        float top = agent.speed;
        Engine.Frame();
        Assert.Equal(top, agent.speed);
    }

    [Fact]
    public void TotalResetClearsTheShowAndThePlayersForANewOne()
    {
        Play.Enter(control, "Icebreakers");
        bob.Send(MyMsgType.PlayerLose, new PlayerLose { name = "Bob" });
        Play.Until(() => SceneManager.GetActiveScene().name == "HostScene");
        // scores is private and read by reflection. The test keeps this reference, so TotalReset
        // must empty this same dictionary.
        Dictionary<string, int> scores = (Dictionary<string, int>)typeof(NetworkControl).GetField("scores", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        Assert.Equal(1, scores["Ann"]);

        control.TotalReset();
        Assert.Empty(scores);
        Assert.False(control.isNetworkActive);
        Assert.Equal(0, control.numPlayers);

        // The same players come back for a new show under their own names
        control.StartHost();
        // Join connects to the unchanged Play.port, so the restarted host must listen there again
        Play.Join("Bob");
        Play.Until(() => control.numPlayers == 2);
        Play.Wait();
        control.SetupHostMonologue(0);
        Play.Until(() => Play.heard.Exists(m => m.Contains("players are Ann, Bob, so")));
    }
}
