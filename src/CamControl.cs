/*
 * Toggles the camera found by the name Camera3 on and off; it starts disabled, so the first
 * OnChangingCamera call enables it.
 */
using UnityEngine;

public class CamControl : MonoBehaviour {
    public Camera cam3;
    GameObject camera3;
    bool myview = true;
    // Use this for initialization
    void Start () {
        camera3 = GameObject.Find("Camera3");
        cam3 = camera3.GetComponent<Camera>();
        cam3.enabled = false;
	}

    public void OnChangingCamera()
    {
        cam3.enabled = myview;
        myview = !myview;
    }
}
