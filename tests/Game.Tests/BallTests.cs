/*
 * Checks the ball script on the table scene through scripted steps. The tests cover how a moving
 * ball reports the end of a shot, and how pocket, ball and cushion contacts are each reported and
 * which clip each plays. Each test loads the scene and drives frames, contacts and placements. It
 * then compares the messages heard with the clips recorded by an object's AudioSource.
 */
using UnityEngine;
using Xunit;

public class BallTests : Table
{
    /// <summary>
    /// The clips recorded by the named object's AudioSource, in the order they were played.
    /// </summary>
    static string[] Played(string name) => Get<AudioSource>(name).played.ToArray();

    [Fact]
    public void AStopSendsEndShotOnce()
    {
        LoadListening();
        Get<Rigidbody>("Ball5").velocity = new Vector3(3, 0, 0);
        Do("wait 2");
        Assert.Empty(Heard("EndShot"));
        // EndShot arrives only after "rest", and just once over the three seconds of waiting.
        Do("rest", "wait 3");
        Assert.Equal(new[] { "EndShot True" }, Heard("EndShot"));
        Assert.True(Get<Rigidbody>("Ball5").IsSleeping());
    }

    [Fact]
    public void AFallIntoAPocketPlaysItsClipAndReportsTheBall()
    {
        LoadListening();
        Do("put Ball5 -39 -70 -5", "wait 2");
        Assert.Equal(new[] { "bucaSnd at 0.25" }, Played("Ball5"));
        Assert.Equal(new[] { "EndShot True", "PallaInBuca 5" }, heard.ToArray());
        Assert.Equal(0, Position("Ball5").y);
        Assert.False(Get<Rigidbody>("Ball5").useGravity);
    }

    [Fact]
    public void TheFirstBallContactSendsCollisioneOnceUntilTheBallStops()
    {
        LoadListening();
        Get<Rigidbody>("CueBall").velocity = new Vector3(-30, 0, 0);
        Do("collide CueBall Ball3 2", "collide CueBall Ball5 2", "collide CueBall Ball5 0");
        // Three contacts yield four Collisione messages: after the first reports ball 3, the rest
        // report 0 until the ball has come to rest.
        Assert.Equal(new[] { "Collisione 3", "Collisione 0", "Collisione 0", "Collisione 0" }, Heard("Collisione"));
        Assert.Equal(new[] { "ballClick at 0.028", "ballClick at 0.028" }, Played("CueBall"));
        Do("rest", "wait 1", "collide CueBall Ball5 2");
        Assert.Equal("Collisione 5", Heard("Collisione")[4]);
    }

    [Fact]
    public void ABreakContactPlaysTheBreakClipAtTheVolumeSet()
    {
        Load();
        Do("CueBall.suonaSpaccata 0.3", "collide CueBall Ball1 0", "collide CueBall Ball1 2", "collide CueBall Ball1 2");
        Assert.Equal(new[] { "breakSnd at 0.3", "ballClick at 0.028" }, Played("CueBall"));
    }

    [Fact]
    public void CushionsAndPocketsSendSponda()
    {
        LoadListening();
        Do("collide CueBall Cushion1 3", "collide CueBall Cushion2 2", "collide CueBall Pocket1 1");
        Assert.Equal(new[] { "cushSnd at 0.15", "cushSnd at 0" }, Played("CueBall"));
        Assert.Equal(3, Heard("Sponda").Length);
        Assert.Empty(Heard("Collisione"));
    }
}
