/*
 * Checks the ship and what surrounds it through Level frames: the follower's health bar, the
 * crystal counter with its one-time repair and victory screen, and scene reloads by key and by
 * ChangeScene.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShipTests
{
    static Broken Ship()
    {
        GameObject ship = Level.Object("Ship", 0, 0, "Ship");
        Broken broken = ship.AddComponent<Broken>();
        broken.uiText = Level.Object("Counter", 0, 0).AddComponent<Text>();
        broken.victoryScreen = Level.Object("Victory", 0, 0);
        broken.victoryScreen.SetActive(false);
        return broken;
    }

    [Fact]
    public void TheHealthBarHidesAtFullHealthAndOtherwiseScalesWithIt()
    {
        Needs needs = null;
        Level.Load(() => needs = Level.Follower(0, 0, 0.05f));
        SpriteRenderer bar = needs.GetComponentInChildren<HealthBar>().GetComponent<SpriteRenderer>();
        Level.Run(0.02f);
        Assert.False(bar.enabled);
        needs.health = 0.4f;
        Level.Run(0.02f);
        Assert.True(bar.enabled);
        // The bar's width follows the health fraction, 0.4 here.
        Assert.Equal(0.4f, bar.transform.localScale.x);
    }

    [Fact]
    public void TheCounterFollowsDeliveriesAndTheShipIsRepairedOnce()
    {
        Broken ship = null;
        Level.Load(() => ship = Ship());
        TextWriter console = Console.Out;
        var log = new StringWriter();
        // Console output is captured to count the repair message. It is restored in finally, so a
        // failed assert still gives later tests the real console.
        Console.SetOut(log);
        try
        {
            Level.Run(0.02f);
            Assert.Equal("0/3", ship.uiText.text);
            ship.crystalsApplied = 2;
            Level.Run(0.02f);
            Assert.Equal("2/3", ship.uiText.text);
            Assert.False(ship.victoryScreen.activeSelf);
            ship.crystalsApplied = 3;
            Level.Run(0.1f);
            // A fourth crystal past the goal must not change the 3/3 text or log a second repair.
            ship.crystalsApplied = 4;
            Level.Run(0.1f);
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Equal("3/3", ship.uiText.text);
        Assert.True(ship.repaired);
        Assert.True(ship.victoryScreen.activeSelf);
        Assert.Single(Regex.Matches(log.ToString(), "Repaired!"));
    }

    [Fact]
    public void ScenesReloadAfreshOnRAndChangeLoadsTheSceneToLoad()
    {
        Broken ship = null;
        ChangeScene changer = null;
        Level.Load(() =>
        {
            ship = Ship();
            changer = Level.Object("Scenes", 0, 0).AddComponent<ChangeScene>();
            changer.sceneToLoad = 1;
        });
        // Level.Load registers only scene 0, so scene 1 is registered here.
        SceneManager.RegisterScene(1, () => Level.Object("Menu", 0, 0).AddComponent<ChangeScene>());
        Broken first = ship;
        first.crystalsApplied = 2;
        Level.Run(0.02f);
        Input.PressKey(KeyCode.R);
        // The reload runs at the frame's end, so the old ship is gone right after it. The build
        // lambda has already rebound ship and changer to the new objects.
        Level.Run(0.02f);
        Assert.True(first == null);
        Level.Run(0.02f);
        Assert.Equal(0, ship.crystalsApplied);
        Assert.Equal("0/3", ship.uiText.text);
        changer.Change();
        // Change is called outside a frame, so scene 1 loads at once.
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.FindGameObjectWithTag("Ship"));
        ChangeScene menu = UnityEngine.Object.FindObjectOfType<ChangeScene>();
        menu.ResetScene();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // ResetScene reloads scene 1: the old menu is destroyed and a new ChangeScene takes its
        // place.
        Assert.True(menu == null);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ChangeScene>());
    }
}
