/*
 * Checks the cue script on the table scene. The tests cover where the cue and its aiming lines
 * stand after NewAbilitaStecca, and how holding or dragging a touch turns the cue or moves the cue
 * ball. They also cover how the viewfinder sets spin and what Shoot does with and without the
 * network. Touches are screen pixels. Turned is the angle in degrees between the cue-ball-to-cue
 * direction and +x, which is 0 right after the cue is placed.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CueTests : Table
{
    static readonly Vector3 Baulk = new Vector3(5, -40, 7);
    /// <summary>Tilted down from over the head cushion (x 11), one k (2) high, to the cue (x 6.6).</summary>
    static readonly Vector3 Tilted = new Vector3(-4.4f, -2, 0).normalized;
    static float Turned => Vector3.Angle(Position("Cue") - Position("CueBall"), new Vector3(1, 0, 0));

    [Fact]
    public void AfterNewAbilitaSteccaTheCueStandsByTheCueBallWithItsLines()
    {
        Load();
        Assert.False(Get<MeshRenderer>("Cue").enabled);
        Do("Cue.NewAbilitaStecca 1", "wait 1");
        Assert.True(Get<MeshRenderer>("Cue").enabled);
        // The cue stands 1.6 past the cue ball in x (5 + 1.6 = 6.6), on the side away from the
        // aim, which runs toward negative x.
        Near(new Vector3(6.6f, -40, 7), Position("Cue"));
        Near(Tilted, Facing("Cue"));
        Assert.Contains("line on from (5.00, -40.00, 7.00) to (-24.18, -40.00, 7.00)", Seen("RayB"));
        Assert.True(Get<MeshRenderer>("RayC").enabled);
        // The ghost ball RayC stands 0.8 short of where RayB ends (-24.18 + 0.8 = -23.38), and
        // Path carries on from that end.
        Near(new Vector3(-23.38f, -40, 7), Position("RayC"));
        Assert.Contains("line on from (-24.18, -40.00, 7.00) to (-26.00, -40.00, 7.00)", Seen("Path"));

        // Past the rack the aim meets the foot cushion: the ghost ball stands 0.8 before it, with no path.
        Do("put CueBall 5 -40 15", "Cue.NewAbilitaStecca 1", "wait 1");
        Assert.Contains("line on from (5.00, -40.00, 15.00) to (-39.00, -40.00, 15.00)", Seen("RayB"));
        Near(new Vector3(-38.2f, -40, 15), Position("RayC"));
        Assert.True(Get<MeshRenderer>("RayC").enabled);
        Assert.False(Get<LineRenderer>("Path").enabled);
    }

    [Fact]
    public void HoldingTheCueBallTurnsTheCue()
    {
        Load();
        Do("Cue.NewAbilitaStecca 0", "wait 1", "touch began 790 259", "touch stationary 790 259", "touch stationary 790 259", "touch stationary 790 259");
        // Pressing and holding at pixel 790 259, over the began step and three stationary steps,
        // turns the cue 7.5 degrees. The cue ball stays put and the camera sits at the cue.
        Assert.Equal(7.5f, Turned, 2);
        Near(Position("Cue"), Position("Camera1"));
        Near(Baulk, Position("CueBall"));
    }

    [Fact]
    public void DraggingTurnsTheCueExceptFromTheEdgeOrByAShake()
    {
        Load();
        Do("Cue.NewAbilitaStecca 0", "wait 1", "touch began 500 400", "touch moved 530 400 30 0", "touch ended 530 400");
        Assert.Equal(10, Turned, 2);
        // A drag starting at x 50, by the screen's left edge, must leave the 10-degree turn
        // unchanged, and so must the 0.2-pixel shake after it.
        Do("touch began 50 400", "touch moved 80 400 30 0", "touch ended 80 400");
        Do("touch began 500 400", "touch moved 500.2 400 0.2 0", "touch ended 500.2 400");
        Assert.Equal(10, Turned, 2);
    }

    [Fact]
    public void WithTheBallInHandDraggingMovesItWithinBaulkWithCameraAndCue()
    {
        Load();
        Do("Cue.NewAbilitaStecca 1", "wait 1", "touch began 790 259", "touch moved 800 259 10 0");
        // A 10-pixel drag moves the cue ball 1.75 in both x and z from the baulk spot, and cue and
        // camera follow 1.6 ahead in x (6.75 + 1.6 = 8.35).
        Near(new Vector3(6.75f, -40, 8.75f), Position("CueBall"));
        Near(new Vector3(8.35f, -40, 8.75f), Position("Cue"));
        Near(new Vector3(8.35f, -40, 8.75f), Position("Camera1"));
        Do("touch moved 900 259 100 0", "touch ended 900 259");
        // At the same rate a further 100 pixels would reach x 24.25, yet the ball stops at x 10.5
        // and z 19.
        Near(new Vector3(10.5f, -40, 19), Position("CueBall"));
        Near(new Vector3(12.1f, -40, 19), Position("Cue"));
    }

    [Fact]
    public void InTheViewfinderDraggingTheMarkerSetsSpinShownByRayA()
    {
        Load();
        Do("Cue.NewAbilitaStecca 0", "wait 1", "Views.Mirino", "touch began 524 311", "touch moved 534 311 10 0", "touch ended 534 311");
        Assert.Equal(534, Get<Image>("impatto").transform.position.x);
        Assert.Contains("line off", Seen("RayA"));
        Do("Views.Mirino");
        // Leaving the viewfinder turns RayA on, bent by the spin from z 7 toward z 5.40, while the
        // cue keeps its facing.
        Assert.Contains("line on from (5.00, -40.00, 7.00) to (-26.91, -40.00, 5.40)", Seen("RayA"));
        Near(Tilted, Facing("Cue"));

        Do("Views.Mirino", "touch began 524 311", "touch moved 724 311 200 0", "touch moved 716 311 -8 0");
        // A 200-pixel drag of the marker hides it; releasing and leaving the viewfinder puts it
        // back at x 524 with no spin line.
        Assert.False(Get<Image>("impatto").enabled);
        Do("touch ended 716 311", "Views.Mirino");
        Assert.Equal(524, Get<Image>("impatto").transform.position.x);
        Assert.Contains("line off", Seen("RayA"));
    }

    [Fact]
    public void ShootFiresTheShotOnlineAndOnlyTellsTheControllerOffline()
    {
        LoadListening();
        Do("Cue.NewAbilitaStecca 1", "wait 1", "Cue.Shoot");
        Near(new Vector3(-94.64f, 0, 0), Get<Rigidbody>("CueBall").velocity);
        Assert.Equal(new[] { "Shot True" }, Heard("Shot"));
        Assert.Equal(Mathf.Log(4500) / 50, Get<AudioSource>("CueBall").volume, 4);
        Assert.False(Get<MeshRenderer>("Cue").enabled);
        Do("rest", "Cue.NewAbilitaStecca 0", "wait 1", "Cue.Shoot");
        Near(new Vector3(-35.2f, 0, 0), Get<Rigidbody>("CueBall").velocity);
        // With NewAbilitaStecca 0 the same shot leaves at -35.2 rather than -94.64, and the cue
        // ball is set to continuous collision detection.
        Assert.Equal(CollisionDetectionMode.Continuous, Get<Rigidbody>("CueBall").collisionDetectionMode);

        Do("rest", "Cue.NewAbilitaStecca 0", "wait 1", "net off", "Cue.Shoot", "wait 1");
        // With the network off, Shoot sends MsgNet True instead of firing: the Shot count stays at
        // the earlier two and the cue stays shown.
        Assert.Equal(new[] { "MsgNet True" }, Heard("MsgNet"));
        Assert.Equal(2, Heard("Shot").Length);
        Assert.True(Get<MeshRenderer>("Cue").enabled);
    }

    [Fact]
    public void NothingMovesWhileTheMenuBarIsOpen()
    {
        LoadListening();
        Do("Menu.Play", "wait 1", "Menu.OpenMenu", "touch began 790 259", "touch moved 800 259 10 0", "Cue.Shoot");
        // While the menu bar is open, neither the drag nor Shoot changes anything, so ball and cue
        // keep their starting spots.
        Near(Baulk, Position("CueBall"));
        Near(new Vector3(6.6f, -40, 7), Position("Cue"));
        Assert.Empty(Heard("Shot"));
        Assert.Equal(Vector3.zero, Get<Rigidbody>("CueBall").velocity);
    }
}
