/*
 * Switches the scene among several cameras, sets the active one's field of view and position from
 * a zoom slider each frame, and turns a light to suit each view. OnChangingCamera steps the shared
 * view counter and resyncs the slider to the newly shown camera; Mirino overlays a viewfinder
 * camera and blocks those switches until it is toggled off.
 */
using UnityEngine;


public class BallCamera : MonoBehaviour {
    /// <summary>
    /// Counter read by OnChangingCamera: 1 shows cam2, 2 shows cam3, and 3 shows cam0 before
    /// wrapping back to 0, which also marks cam0 as the current camera.
    /// </summary>
    private int view = 0;
    private bool init;
    private bool miractive;
    public GameObject luce;
    public GameObject camera0;
    public GameObject camera1;
    public GameObject camera2;
    public GameObject camera3;
    public Camera cam0;
    public Camera cam1;
    public Camera cam2;
    public Camera cam3;
    public UnityEngine.UI.Slider zoom;
    public UnityEngine.UI.Image panel1;
    public UnityEngine.UI.Image mirino;
    public UnityEngine.UI.Image MoreButton;
    public UnityEngine.UI.Image MirinoBack;

    // Use this for initialization
    void Start () {
        init = false;
        panel1.enabled = true;
        mirino.enabled = false;
        luce.transform.rotation = Quaternion.Euler(new Vector3(70f, 90f, 0f));
        cam1.enabled=false;
        cam2.enabled=false;
        cam3.enabled=false;
        // These values match the cam0 zoom formulas at slider value 1: 32.5 + 6 = 38.5, y = -36 +
        // 10 = -26 and z = -26 - 12 = -38.
        cam0.fieldOfView = 38.5f;
        cam0.transform.position = new Vector3(24f, -26f, -38f);
	}
	
	// Update is called once per frame
	void Update () {
        // cam0 ignores the slider until the first OnChangingCamera call sets init, so until then
        // it keeps the placement from Start.
        if (cam0.enabled && init)
        {
            cam0.fieldOfView = 32.5f + zoom.value * 6;
            cam0.transform.position = new Vector3(24f, -36f + zoom.value * 10f, -26f - zoom.value * 12);
        }
        if (cam2.enabled)
        {
            cam2.fieldOfView = 32.5f + zoom.value * 6;
            cam2.transform.position = new Vector3(-52f, -36f + zoom.value * 10f, 40f + zoom.value * 12);
        }
        if (cam3.enabled)
        {
            cam3.fieldOfView = 40 - zoom.value * 5;
            cam3.transform.position = new Vector3(-16.5f + zoom.value * 2.5f, -1f , 4.8f + zoom.value * 2.2f);
        }
    }

    public void OnChangingCamera(bool par)
    {
        if (!init)
        {
            init = true;
        }
        if (miractive)
        {
            return;
        }
        // With par true the counter is forced to 2, so cam3 is shown, but cam0 is first placed
        // from the current slider value.
        if (par)
        {
            cam0.fieldOfView = 32.5f + zoom.value * 6;
            cam0.transform.position = new Vector3(24f, -36f + zoom.value * 10f, -26f - zoom.value * 12);
            view = 2;
        }
        else
        {
            view++;
        }
        if (view == 1)
        {
            cam2.enabled = true;
            cam0.enabled = false;
            cam3.enabled = false;
            // Inverts Update's formula so the slider matches cam2's current zoom and the next
            // frame does not jump; a 38.5 field of view gives 1.
            zoom.value = (cam2.fieldOfView - 32.5f) / 6;
            luce.transform.rotation = Quaternion.Euler(new Vector3(110f, 90f, 0f));
        } 
        if (view == 2)
        {
            cam3.enabled = true;
            cam2.enabled = false;
            cam0.enabled = false;
            zoom.value = (40f - cam3.fieldOfView) / 5;
            luce.transform.rotation = Quaternion.Euler(new Vector3(97f, -300f, 0f));
        }
        if (view == 3)
        {
            cam0.enabled = true;
            cam2.enabled = false;
            cam3.enabled = false;
            zoom.value = (cam0.fieldOfView - 32.5f) / 6;
            luce.transform.rotation = Quaternion.Euler(new Vector3(70f, 90f, 0f));
            view = 0;
        }

    }

    public void Mirino() {
        if (!miractive) {
            MoreButton.enabled = false;
            MirinoBack.enabled = true;
            miractive = true;
            cam1.enabled = true;
            mirino.enabled = true;
            cam0.enabled = false;
            cam2.enabled = false;
            cam3.enabled = false;
        }
        else {
            MoreButton.enabled = true;
            MirinoBack.enabled = false;
            miractive = false;
            cam1.enabled = false;
            mirino.enabled = false;
            // Steps view back one, with 0 wrapping to 2, because OnChangingCamera(false) adds one
            // again and so re-enables the camera that was active before the viewfinder; miractive
            // must already be false or that call returns early.
            if (view == 0) {
                view = 2;
            }
            else {
                view--;
            }
            OnChangingCamera(false);
        }
        
    }
    public void QuitView() {
        cam2.enabled = true;
        cam0.enabled = false;
        cam3.enabled = false;
        view = 1;
        zoom.value = (cam2.fieldOfView - 32.5f) / 6;
        luce.transform.rotation = Quaternion.Euler(new Vector3(110f, 90f, 0f));
    }
}
