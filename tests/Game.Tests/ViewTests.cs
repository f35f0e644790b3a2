/*
 * Checks how the game's camera views respond to typed commands: cycling with OnChangingCamera, the
 * zoom slider, the viewfinder toggle, QuitView and CamControl. Each test loads the scene through
 * the base class, drives it with Do, and asserts which cameras are enabled, where the light faces
 * and what the Zoom slider holds. Within a test the steps build on the order of views, so each
 * assertion expects the state left by the step before.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests : Table
{
    static Camera Cam(string name) => Get<Camera>(name);
    static float Zoom => Get<Slider>("Zoom").value;
    /// <summary>
    /// Forward direction turned by the Euler angles (x, y, 0), so Near can compare it with the
    /// light's facing.
    /// </summary>
    static Vector3 Light(float x, float y) => Quaternion.Euler(new Vector3(x, y, 0)) * Vector3.forward;

    [Fact]
    public void SwitchingViewsMovesTheLightAndSetsTheZoomFromTheNewView()
    {
        Load();
        // With false the views advance Main Camera, Camera2, Camera3 and back to Main Camera; the
        // true call at the end goes from Main Camera straight to Camera3.
        Do("Views.OnChangingCamera false");
        Assert.True(Cam("Camera2").enabled);
        Assert.False(Cam("Main Camera").enabled);
        Near(Light(110, 90), Facing("Light"));
        Do("Views.OnChangingCamera false");
        Assert.True(Cam("Camera3").enabled);
        Assert.False(Cam("Camera2").enabled);
        Assert.Equal(0.5f, Zoom, 3);
        Near(Light(97, -300), Facing("Light"));
        Do("Views.OnChangingCamera false");
        Assert.True(Cam("Main Camera").enabled);
        Assert.False(Cam("Camera3").enabled);
        Assert.Equal(1, Zoom, 3);
        Do("Views.OnChangingCamera true");
        Assert.True(Cam("Camera3").enabled);
    }

    [Fact]
    public void ZoomSetsFieldOfViewAndPositionPerView()
    {
        Load();
        Do("set Zoom 0");
        Assert.Equal(38.5f, Cam("Main Camera").fieldOfView);
        Do("Views.OnChangingCamera false", "set Zoom 0.5");
        Assert.Equal(35.5f, Cam("Camera2").fieldOfView, 3);
        Near(new Vector3(-52, -31, 46), Position("Camera2"));
        Do("Views.OnChangingCamera false", "set Zoom 1");
        Assert.Equal(35, Cam("Camera3").fieldOfView, 3);
        Near(new Vector3(-14, -1, 7), Position("Camera3"));
        Do("Views.OnChangingCamera false", "set Zoom 0");
        // Same view and zoom as the first assertion, yet 32.5 rather than 38.5 is expected once
        // the views have been cycled.
        Assert.Equal(32.5f, Cam("Main Camera").fieldOfView, 3);
        Near(new Vector3(24, -36, -26), Position("Main Camera"));
    }

    [Fact]
    public void ViewfinderOnAndOffReturnsToTheViewBefore()
    {
        Load();
        Do("Views.Mirino");
        Assert.True(Cam("Camera1").enabled);
        Assert.False(Cam("Main Camera").enabled);
        Assert.True(Get<Image>("mirino").enabled);
        Assert.False(Get<Image>("MoreButton").enabled);
        // While the viewfinder is on, changing views keeps Camera1.
        Do("Views.OnChangingCamera false");
        Assert.True(Cam("Camera1").enabled);
        Assert.False(Cam("Main Camera").enabled);
        // Turning it off restores Main Camera, the view before, not Camera2.
        Do("Views.Mirino");
        Assert.True(Cam("Main Camera").enabled);
        Assert.False(Cam("Camera2").enabled);
        Assert.False(Cam("Camera1").enabled);
        Assert.True(Get<Image>("MoreButton").enabled);
        Assert.False(Get<Image>("MirinoBack").enabled);
    }

    [Fact]
    public void QuitViewGoesToTheRightSideView()
    {
        Load();
        Do("Views.QuitView");
        Assert.True(Cam("Camera2").enabled);
        Assert.False(Cam("Main Camera").enabled);
        Assert.Equal(0.5f, Zoom, 3);
        Near(Light(110, 90), Facing("Light"));
    }

    [Fact]
    public void CamControlTogglesCamera3()
    {
        Load();
        Assert.False(Cam("Camera3").enabled);
        // Each call flips Camera3 on or off.
        Do("CamControl.OnChangingCamera");
        Assert.True(Cam("Camera3").enabled);
        Do("CamControl.OnChangingCamera");
        Assert.False(Cam("Camera3").enabled);
    }
}
