/*
 * Checks the camera scripts through frames run by Level: a follow camera that waits out the intro
 * and then eases toward the player, panning with the axes, and zooming with the scroll wheel.
 */
using UnityEngine;
using Xunit;

public class CameraTests
{
    [Fact]
    public void TheCameraHoldsForTheIntroThenClosesOnThePlayer()
    {
        DirectPlayerControl player = null;
        Transform camera = null;
        Level.Load(() =>
        {
            player = Level.Body("Player", 10, 0, "Player").AddComponent<DirectPlayerControl>();
            Camera main = Level.MainCamera();
            main.gameObject.AddComponent<CameraFollow>().target = player;
            camera = main.transform;
        });
        Level.Run(5.9f);
        Assert.Equal(0, camera.position.x);
        Level.Run(0.2f);
        float x = camera.position.x;
        Assert.True(x > 0);
        Level.Run(0.02f);
        // While the player is idle, each frame draws the camera a hundredth of the way toward x 9,
        // one unit short of the player; from x 1 that gives 1.08.
        Assert.Equal(x + (9 - x) * 0.01f, camera.position.x, 3);
        x = camera.position.x;
        Input.SetAxis("Horizontal", 1);
        Level.Run(0.02f);
        // Once the player moves, the step grows to a tenth of the gap, and z stays at -10.
        Assert.Equal(x + (player.transform.position.x - 1 - x) * 0.1f, camera.position.x, 3);
        Assert.Equal(-10, camera.position.z);
    }

    [Fact]
    public void TheAxesPanTheCameraOneUnitAFrame()
    {
        Transform camera = null;
        Level.Load(() => camera = Level.Object("Camera", 0, 0).AddComponent<MoveCamera>().transform);
        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", -1);
        Level.Run(0.06f);
        // The expected 3 means 0.06 s runs three frames of one unit each.
        Assert.Equal(3, camera.position.x, 3);
        Assert.Equal(-3, camera.position.y, 3);
    }

    [Fact]
    public void AScrollNotchZoomsByAFactorOf1Point05()
    {
        Camera camera = null;
        Level.Load(() =>
        {
            camera = Level.MainCamera();
            camera.gameObject.AddComponent<Zoom>();
        });
        Input.mouseScrollDelta = new Vector2(0, 1);
        Level.Run(0.04f);
        // The run spans two frames but only one 1.05 step is expected, so a scroll delta counts
        // once.
        Assert.Equal(5 / 1.05f, camera.orthographicSize, 3);
        Input.mouseScrollDelta = new Vector2(0, -1);
        Level.Run(0.02f);
        Assert.Equal(5, camera.orthographicSize, 3);
    }
}
