/*
 * Builds one player with movement, animation, facing and a child sprite. Through Level frames it
 * checks axis movement, the choice of clip after the intro, and when the sprite flips.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// A lambda cannot capture out parameters, so the builder fills locals, which are copied out
    /// after Level.Load has run it.
    /// </summary>
    static DirectPlayerControl Player(out Animation animation, out SpriteRenderer sprite)
    {
        DirectPlayerControl control = null;
        Animation clips = null;
        SpriteRenderer renderer = null;
        Level.Load(() =>
        {
            GameObject player = Level.Body("Player", 0, 0, "Player");
            control = player.AddComponent<DirectPlayerControl>();
            clips = player.AddComponent<Animation>();
            // Player Appear lasts one second; the idle and move clips never end on their own.
            clips.AddClip("Player Appear", 1);
            clips.AddClip("Basic Idle", float.PositiveInfinity);
            clips.AddClip("Basic Move", float.PositiveInfinity);
            player.AddComponent<CharacterAnimationController>();
            player.AddComponent<FaceMovementDir>();
            GameObject art = Level.Object("Sprite", 0, 0);
            art.transform.SetParent(player.transform);
            renderer = art.AddComponent<SpriteRenderer>();
        });
        animation = clips;
        sprite = renderer;
        return control;
    }

    [Fact]
    public void AxesMoveThePlayerAndSetIsMoving()
    {
        DirectPlayerControl player = Player(out _, out _);
        Input.SetAxis("Horizontal", 1);
        Level.Run(1);
        // One second of full horizontal axis moves the player 2.5 units; the same on the vertical
        // axis moves it only 1.25.
        Assert.Equal(2.5f, player.transform.position.x, 3);
        Assert.True(player.isMoving);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", 1);
        Level.Run(1);
        Assert.Equal(1.25f, player.transform.position.y, 3);
        Input.SetAxis("Vertical", 0);
        Level.Run(0.02f);
        Assert.False(player.isMoving);
    }

    [Fact]
    public void AppearPlaysAfterTheIntroThenIdleAndMoveFollowTheInput()
    {
        Player(out Animation animation, out _);
        Level.Run(5.9f);
        Assert.False(animation.isPlaying);
        Level.Run(0.2f);
        Assert.True(animation.IsPlaying("Player Appear"));
        Input.SetAxis("Horizontal", 1);
        Level.Run(0.5f);
        // Moving while the appear clip plays does not cut it short.
        Assert.True(animation.IsPlaying("Player Appear"));
        Input.SetAxis("Horizontal", 0);
        Level.Run(1);
        // By 7.6 s the one-second appear clip, started near 6 s, has ended and idle plays.
        Assert.True(animation.IsPlaying("Basic Idle"));
        Input.SetAxis("Horizontal", 1);
        Level.Run(0.1f);
        Assert.True(animation.IsPlaying("Basic Move"));
        Input.SetAxis("Horizontal", 0);
        Level.Run(0.1f);
        Assert.True(animation.IsPlaying("Basic Idle"));
    }

    [Fact]
    public void TheSpriteFlipsOnlyPastATenthOfAUnitFromTheLastFlip()
    {
        DirectPlayerControl player = Player(out _, out SpriteRenderer sprite);
        player.transform.position = new Vector3(-0.1f, 0, 0);
        Level.Run(0.02f);
        // The last flip point starts at x 0, so -0.1 is not past a tenth of a unit; -0.15 is, and
        // flips the sprite.
        Assert.False(sprite.flipX);
        player.transform.position = new Vector3(-0.15f, 0, 0);
        Level.Run(0.02f);
        Assert.True(sprite.flipX);
        player.transform.position = new Vector3(-0.1f, 0, 0);
        Level.Run(0.02f);
        // Measured from the flip at -0.15, -0.1 is only 0.05 away, so the flip holds; 0 is 0.15
        // away and flips the sprite back.
        Assert.True(sprite.flipX);
        player.transform.position = new Vector3(0, 0, 0);
        Level.Run(0.02f);
        Assert.False(sprite.flipX);
    }
}
