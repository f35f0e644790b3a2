/*
 * Plays whole turns through the game controller. Each Shot replays one shot's contacts and
 * placements, and the test then compares the score bar texts, the cue-ball count and the
 * NewAbilitaStecca messages. The cases cover the break, fouls and their penalty count, a lost cue
 * ball, and a game ending into the saved top scores. They also cover groups, free shots, the
 * black, the menu's pause and a shot without network.
 */
using UnityEngine;
using Xunit;

public class GameControlTests : Table
{
    /// <summary>
    /// Pot uses the very spot the ball tests drop into a pocket. Scratch puts the cue ball at y -70
    /// as well, near x 11.
    /// </summary>
    const string Cushion = "collide CueBall Cushion1 3", Scratch = "put CueBall 11 -70 -5";
    static string Hit(int n) => "collide CueBall Ball" + n + " 3";
    static string Pot(int n) => "put Ball" + n + " -39 -70 -5";

    /// <summary>
    /// Loads with LoadListening, presses Play and lets one frame run.
    /// </summary>
    void Play()
    {
        LoadListening();
        Do("Menu.Play", "wait 1");
    }

    [Fact]
    public void APlayFromTheMenuThroughABreakAndALegalPotScoresAndHandsTheCueBack()
    {
        Play();
        Assert.Equal("break", TextOf("stateText"));
        Shot(Hit(1), Pot(1));
        Assert.Equal("open table", TextOf("stateText"));
        Assert.Equal("100", TextOf("scoreText"));
        Shot(Hit(2), Cushion, Pot(2));
        Assert.Equal("200", TextOf("scoreText"));
        Assert.Equal("2", TextOf("pocketedText"));
        Assert.Equal("red", TextOf("targetText"));
        Assert.Equal("3", TextOf("cueBallsText"));
        // The first turn gets NewAbilitaStecca 1 and each turn after a legal pot gets 0.
        Assert.Equal(new[] { "NewAbilitaStecca 1", "NewAbilitaStecca 0", "NewAbilitaStecca 0" }, Heard("NewAbilitaStecca"));
        Assert.True(Get<MeshRenderer>("Cue").enabled);
    }

    [Fact]
    public void FoulsCountTheirHighestPenaltyAndMoreThanThreeLoseTheCueBall()
    {
        Play();
        Shot(Hit(1), Pot(1));
        Shot(Hit(2), Pot(2));
        // A shot touching nothing is a foul counted 1 and the next foul brings the count to 3. The
        // foul after that loses a cue ball (3 to 2), clears the count to 0 and leaves the score at
        // 200.
        Shot();
        Assert.Equal("foul", TextOf("stateText"));
        Assert.Equal("1", TextOf("penaltyText"));
        Shot(Hit(9), Cushion, Pot(10));
        Assert.Equal("3", TextOf("penaltyText"));
        Shot(Cushion, Hit(3));
        Assert.Equal("cue ball lost", TextOf("stateText"));
        Assert.Equal("0", TextOf("penaltyText"));
        Assert.Equal("2", TextOf("cueBallsText"));
        Assert.Equal("200", TextOf("scoreText"));
    }

    [Fact]
    public void APottedCueBallIsLostAndANewOneIsPlacedInBaulk()
    {
        Play();
        Shot(Hit(1), Pot(1));
        Shot(Hit(2), Cushion, Pot(2), Scratch);
        Assert.Equal("cue ball lost", TextOf("stateText"));
        Assert.Equal("2", TextOf("cueBallsText"));
        Assert.Equal("200", TextOf("scoreText"));
        // The new cue ball is back at the baulk spot with gravity on again, and the third turn
        // gets NewAbilitaStecca 2.
        Near(new Vector3(5, -40, 7), Position("CueBall"));
        Assert.True(Get<Rigidbody>("CueBall").useGravity);
        Assert.Equal("NewAbilitaStecca 2", Heard("NewAbilitaStecca")[2]);
    }

    [Fact]
    public void LosingTheLastCueBallEndsTheGameIntoTheTopFive()
    {
        PlayerPrefs.SetInt("Score1", 5000);
        PlayerPrefs.SetInt("Score2", 200);
        PlayerPrefs.SetInt("GameP2", 7);
        Play();
        Shot(Hit(1), Pot(1), Pot(2));
        Shot(Hit(3), Scratch);
        Shot(Hit(3), Scratch);
        Shot(Hit(3), Scratch);
        Assert.Equal("game over", TextOf("stateText"));
        Assert.Equal("0", TextOf("cueBallsText"));
        Assert.False(Find("StatoP").activeSelf);
        Assert.Equal(new[] { "NewAbilitaStecca 1", "NewAbilitaStecca 0", "NewAbilitaStecca 2", "NewAbilitaStecca 2" }, Heard("NewAbilitaStecca"));

        Do("Menu.OpenMenu", "Menu.OpenDialog 1");
        // The game's 400 ranks between the saved 5000 and 200, so 200 moves down to the third row
        // along with its 7 games.
        Assert.Equal("005000", TextOf("Score1"));
        Assert.Equal("000400", TextOf("Score2"));
        Assert.Equal("000200", TextOf("Score3"));
        Assert.Equal("1", TextOf("GameP2"));
        Assert.Equal("7", TextOf("GameP3"));
        Assert.Equal("2", TextOf("Point2"));
        Assert.Equal("25", TextOf("Accy2"));
        Do("Menu.CloseMenu");
        Assert.True(Find("StatoP").activeSelf);
        Assert.Equal("3", TextOf("cueBallsText"));
    }

    [Fact]
    public void AGroupIsDecidedOnlyByALegalPotOfOneGroupAfterTheBreak()
    {
        Play();
        Shot(Hit(1), "put Ball3 -5 -40 3", "put Ball11 -5 -40 10");
        // Two balls moved to x -5 without any pot still make a legal break, with no penalty.
        Assert.Equal("0", TextOf("penaltyText"));
        Shot(Hit(2), Pot(2), Pot(10));
        // Potting one ball of each group leaves the table open; only Ball11 potted alone then sets
        // yellow.
        Assert.Equal("open", TextOf("targetText"));
        Assert.Equal("400", TextOf("scoreText"));
        Shot(Hit(11), Pot(11));
        Assert.Equal("yellow", TextOf("targetText"));
    }

    [Fact]
    public void ThreeConsecutivePointsGiveAFreeShot()
    {
        Play();
        Shot(Hit(1), Pot(1));
        Shot(Hit(2), Pot(2));
        Shot(Hit(3), Pot(3));
        Assert.Equal("free shot", TextOf("stateText"));
        // Under the free shot, Hit(9) with Pot(9) costs no penalty and adds no points. The same
        // kind of shot after it costs 2.
        Shot(Hit(9), Pot(9));
        Assert.Equal("0", TextOf("penaltyText"));
        Assert.Equal("400", TextOf("scoreText"));
        Assert.Equal("red", TextOf("targetText"));
        Shot(Hit(10), Pot(10));
        Assert.Equal("2", TextOf("penaltyText"));
    }

    [Fact]
    public void TheBlackWinsTheRackOnceTheGroupIsDownAndLosesItBefore()
    {
        Play();
        for (int won = 1; won <= 3; won++)
        {
            Shot(Hit(1), Pot(1), Pot(2), Pot(3), Pot(4), Pot(5), Pot(6));
            Shot(Hit(7), Pot(7));
            Assert.Equal("black", TextOf("targetText"));
            Shot(Hit(8), Pot(8));
            Assert.Equal("rack won", TextOf("stateText"));
            // Each won rack adds 4800, so the three racks read 4800, 9600 and 14400.
            Assert.Equal(4800 * won + "", TextOf("scoreText"));
        }
        Assert.Equal("4", TextOf("cueBallsText"));
        Assert.Equal("open", TextOf("targetText"));
        Near(new Vector3(-26.5f, -40, 7), Position("Ball8"));
        Assert.Equal("NewAbilitaStecca 1", heard[heard.Count - 1]);

        Shot(Hit(1), Pot(1));
        Shot(Hit(2), Cushion, Pot(8));
        Assert.Equal("rack lost", TextOf("stateText"));
        // Potting the black before the group is down loses the rack. The 14500 is the 14400 of
        // three racks plus 100, and Ball1 goes back to y -40.
        Assert.Equal("14500", TextOf("scoreText"));
        Assert.Equal(-40, Position("Ball1").y);
        Assert.Equal("NewAbilitaStecca 1", heard[heard.Count - 1]);
    }

    [Fact]
    public void TheBlackOnTheBreakRepeatsItAndABreakWithoutPotOrCrossingIsAFoul()
    {
        Play();
        Shot(Hit(1), Pot(8), Pot(2));
        Assert.Equal("break again", TextOf("stateText"));
        // Potting Ball8 on the break scores nothing and returns the potted Ball2 to y -40; a break
        // that only hits is then a foul.
        Assert.Equal("0", TextOf("scoreText"));
        Assert.Equal(-40, Position("Ball2").y);
        Shot(Hit(1));
        Assert.Equal("foul", TextOf("stateText"));
        Assert.Equal("1", TextOf("penaltyText"));
    }

    [Fact]
    public void MsgMenuPausesTheGame()
    {
        Play();
        Do("Menu.OpenMenu");
        Assert.Equal(0, Time.timeScale);
        // Time.deltaTime is the frame's seconds times timeScale, so the paused game gets 0 in
        // every frame.
        Assert.Equal(0, Time.deltaTime);
        Do("Menu.CloseMenu");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MsgNetTellsThatTheShotNeedsTheNetwork()
    {
        Play();
        Do("net off", "Cue.Shoot");
        Assert.Equal("no network", TextOf("stateText"));
        Assert.Empty(Heard("Shot"));
    }
}
