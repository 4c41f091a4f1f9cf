using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game's own components as the engine runs them
public class EngineTests
{
    public EngineTests()
    {
        Engine.Reset();
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; ++i)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void MinigamePropsMoveByTheirRules()
    {
        MoveAxis axis = new GameObject().AddComponent<MoveAxis>();
        axis.maxX = 1;
        axis.posX = true;
        axis.speedX = 0.3f;
        MoveObstacle obstacle = new GameObject().AddComponent<MoveObstacle>();
        BowlMover bowl = new GameObject().AddComponent<BowlMover>();
        bowl.speed = 1;
        RandomRotator rotator = new GameObject().AddComponent<RandomRotator>();
        GameObject temporary = new GameObject("Temporary");
        temporary.AddComponent<DeleteAfter>().lifeTime = 0.1f;
        GameObject hidden = new GameObject();
        hidden.AddComponent<MeshRenderer>();
        hidden.AddComponent<HideOnSpawn>();

        Frames(5);
        Assert.False(axis.posX);
        Assert.Equal(0.9f, axis.transform.position.x, 3);
        Assert.Null(GameObject.Find("Temporary"));
        Assert.False(hidden.GetComponent<Renderer>().enabled);

        Frames(144);
        Assert.Equal(0, obstacle.transform.position.y);
        Frames(30);
        Assert.True(obstacle.transform.position.y < 0);
        Assert.Equal(0, bowl.transform.position.z);
        Frames(2);
        Assert.Equal(1, bowl.transform.position.z, 3);
        bowl.transform.position = new Vector3(150, 0, 0);
        Frames(1);
        Assert.Equal(1 / 1.2f, bowl.transform.localScale.x, 3);
        Assert.Equal(150, bowl.transform.position.x);

        foreach (float speed in new float[] { rotator.speed_x, rotator.speed_y, rotator.speed_z })
        {
            Assert.InRange(speed, -rotator.limit, rotator.limit);
        }
        Assert.NotEqual(Quaternion.identity, rotator.transform.rotation);
    }

    [Fact]
    public void HostTypesEachLineThenFadesOut()
    {
        new GameObject().AddComponent<NetworkControl>();
        GameObject host = new GameObject();
        Text text = host.AddComponent<Text>();
        AdvanceText advance = host.AddComponent<AdvanceText>();
        advance.monologue = new List<string> { "Hi", "Bye" };
        advance.secondsPerMessage = 0.1f;
        advance.fader = new GameObject();
        Image fader = advance.fader.AddComponent<Image>();
        advance.fader.AddComponent<Fadein>();

        List<string> shown = new List<string>();
        List<float> alpha = new List<float>();
        for (int i = 0; i < 16; ++i)
        {
            Engine.Frame();
            shown.Add(text.text);
            alpha.Add(fader.color.a);
        }

        Assert.Equal(new string[] { "", "", "", "", "H", "Hi", "Hi", "Hi", "Hi", "B", "By", "Bye", "Bye", "Bye", "Bye", "Bye" }, shown);
        Assert.True(alpha[13] < alpha[12]);
        Assert.True(alpha[15] > alpha[14]);
    }

    [Fact]
    public void CollidersSortNearestFirst()
    {
        GameObject origin = new GameObject();
        origin.transform.position = new Vector3(10, 0, 0);
        ArrayList colliders = new ArrayList();
        foreach (float x in new float[] { 0, 12, 7 })
        {
            Collider c = new GameObject().AddComponent<Collider>();
            c.transform.position = new Vector3(x, 0, 0);
            colliders.Add(c);
        }

        colliders.Sort(new DistanceComparer(origin.transform));

        Assert.Equal(new float[] { 12, 7, 0 }, new float[] { ((Collider)colliders[0]).transform.position.x, ((Collider)colliders[1]).transform.position.x, ((Collider)colliders[2]).transform.position.x });
    }

    [Fact]
    public void TemplatePlayerLosesOnAnObstacleAndRestarts()
    {
        SceneManager.buildScenes = new string[] { "Menu", "Template" };
        SceneManager.LoadScene(1);
        PlayerProperties player = new GameObject().AddComponent<PlayerProperties>();
        player.loseText = new GameObject();
        player.loseText.SetActive(false);
        GameObject wall = new GameObject();
        GameObject obstacle = new GameObject() { tag = "Obstacle" };
        Engine.Frame();

        player.gameObject.SendMessage("OnTriggerEnter", wall.AddComponent<Collider>());
        Assert.False(player.lost);
        player.gameObject.SendMessage("OnTriggerEnter", obstacle.AddComponent<Collider>());
        Assert.True(player.lost);
        Assert.True(player.loseText.activeInHierarchy);

        Input.PressKey("r");
        Engine.Frame();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
    }
}
