using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Job 4: Moving
public class MovingTests
{
    private static GameObject Player()
    {
        Host.Reset();
        var player = new GameObject("Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<playerController>();
        player.transform.position = new Vector3(0, 1, 0);
        Host.Frame(0.1f);
        return player;
    }

    [Fact]
    public void WalksForwardAtSpeedAndCrouches()
    {
        var player = Player();
        Host.Hold(KeyCode.W);
        for (int i = 0; i < 10; i++) Host.Frame(0.1f);
        Host.Release(KeyCode.W);
        Assert.Equal(5f, player.transform.position.z, 3);
        Assert.Equal(1f, player.transform.position.y, 3);

        Host.Press(KeyCode.LeftControl, 0.1f);
        Assert.True(player.GetComponent<playerController>().isCruching);
        Assert.Equal(0f, player.GetComponent<CharacterController>().height);
        Host.Press(KeyCode.LeftControl, 0.1f);
        Assert.False(player.GetComponent<playerController>().isCruching);
        Assert.Equal(2.01f, player.GetComponent<CharacterController>().height);
    }

    [Fact]
    public void MouseTurnsAndPitchIsClampedAndInverted()
    {
        var player = Player();
        Host.MoveMouse(2, 0);
        Host.Frame(0.1f);
        Assert.Equal(10f, player.transform.eulerAngles.y, 2);

        Host.MoveMouse(0, 100);
        Host.Frame(0.1f);
        Assert.Equal(290f, player.transform.eulerAngles.x, 1);

        Host.Set(player.GetComponent<playerController>(), "invM", true);
        Host.MoveMouse(0, 100);
        Host.Frame(0.1f);
        Assert.Equal(70f, player.transform.eulerAngles.x, 1);
        Assert.Equal(0f, (player.transform.rotation * Vector3.right).y, 4);

        Host.Hold(KeyCode.D);
        Host.Frame(0.1f);
        Assert.True(player.transform.position.x > 0.4f);
    }
}
