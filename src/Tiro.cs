/*
 * Aims and strikes the object in boccino from touch input and shows the aiming guides, moving this
 * object (the cue pose) and camera1 around it. NewAbilitaStecca sets prime. The next free Update
 * then places the cue, shows stecca and draws the guides. Touch phases then turn the cue, drag
 * boccino, or move the impatto marker that sets deltaY and deltaZ. Shoot sets shoot. Update then
 * pushes rb with a force built from dosa, spaccata, distance and those offsets. Only once
 * boccino's rigidbody is awake does it send Shot to GControl and hide stecca. Shoot only arms
 * while stecca is visible, so a shot needs a prior NewAbilitaStecca.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tiro : MonoBehaviour {

    /// <summary>
    /// Starts true and is set again by NewAbilitaStecca(1). While true the shot gets 3715 extra
    /// force units and a suonaSpaccata message, and rb keeps its collision mode. It becomes false
    /// once a shot is confirmed.
    /// </summary>
    private bool spaccata = true;
    /// <summary>
    /// One-shot request raised by NewAbilitaStecca and cleared by the first Update that reaches the
    /// prime block. The block is skipped while menuBar is active or a shot is pending.
    /// </summary>
    bool prime;
    public GameObject GControl;
    public GameObject menuBar;
    public Slider dosa;
    /// <summary>
    /// shoot stays set until boccino's rigidbody reports awake. nomove is raised when a touch
    /// begins in the left or bottom tenth of the screen and blocks Stationary and Moved until the
    /// touch ends. canmove lets a drag move boccino. canturn turns the cue while the finger rests
    /// and makes Moved ignore the drag.
    /// </summary>
    bool shoot, nomove, canmove, canturn;
    Vector2 deltapos;
    /// <summary>
    /// distance is the gap between boccino and the circle marker from the last guide update; below
    /// 10 it cuts the shot force to 90%.
    /// </summary>
    float angle, alpha, distance;
    Vector2 mousedelta, mouseprec;
    int first;
    /// <summary>
    /// Decides what a touch that begins on the ball does: true gives canmove, false gives canturn.
    /// NewAbilitaStecca sets it from tiro &gt; 0, and a confirmed shot clears it.
    /// </summary>
    private bool replaced = true;
    /// <summary>
    /// k scales screen-pixel thresholds to the resolution. deltaZ and deltaY are the spin offsets,
    /// each within [-0.8, 0.8] because Ended keeps impatto within 100*k pixels of the screen
    /// centre. That range keeps Mathf.Asin(deltaZ/0.8) in its domain and 0.8 - |deltaY|
    /// non-negative.
    /// </summary>
    float k, deltaY, deltaZ;
    /// <summary>
    /// Screen-space marker shown only while viewcam is enabled; its offset from the screen centre
    /// becomes deltaZ (horizontal) and deltaY (vertical).
    /// </summary>
    public Image impatto;
    /// <summary>
    /// circle marks where the sphere cast along the aim meets something. raggio draws the straight
    /// aim line from boccino. rd draws the aim line for a shot with spin offsets.
    /// </summary>
    public GameObject circle, raggio, rd;
    /// <summary>
    /// r1 draws the predicted path of the object that the aim's sphere cast hits.
    /// </summary>
    public GameObject r1, r2;
    public GameObject boccino;
    public GameObject stecca;
    public GameObject camera1, camera2, camera3;
    public Camera viewcam, cam2, cam3;
    public Rigidbody rb;
    /// <summary>
    /// Sign factor for every turn around boccino: -1 while cam2 is enabled so the drag direction
    /// matches that view, otherwise 1.
    /// </summary>
    int gira = 1;

	// Use this for initialization
	void Start () {
        nomove = false;
        canmove = false;
        canturn = false;
        impatto.enabled = false;
        // Point both the cue pose and camera1 at boccino before any touch handling.
        this.transform.LookAt(boccino.transform.position);
        camera1.transform.LookAt(boccino.transform.position);
        angle = 0;
        // k is the root-mean-square of the screen's width and height ratios to 524x311. A 524x311
        // screen gives 1; a 1048x622 screen gives sqrt(0.5*4+0.5*4) = 2.
        k = Mathf.Sqrt(0.5f * Mathf.Pow(Screen.width / 524f, 2) + 0.5f * Mathf.Pow(Screen.height / 311f, 2));
    }
	
	// Update is called once per frame
	void Update () {

        // While the menu is open nothing runs: no guides, no shot and no touch handling.
        if (menuBar.activeSelf == true)
            return;

        if (cam2.enabled) {
            gira = -1;
        }
        else {
            gira = 1;
        }

        // Refreshed every frame, so any hiding done by Moved lasts only until the next Update
        // while viewcam stays enabled.
        if (!viewcam.enabled) {
            impatto.enabled = false;
        }
        else {
            impatto.enabled = true;
        }

        // With spin offsets set, the offset aim line is drawn by turning the cue around boccino by
        // asin(deltaZ/0.8), casting, then turning back by the same angle. The transform therefore
        // ends the frame unchanged. For example, deltaZ = 0.4 gives asin(0.5) = 30 degrees.
        if(!viewcam.enabled)
        {
            if (deltaZ != 0 || deltaY != 0)
            {
                float angZ = Mathf.Asin(deltaZ/0.8f);
                this.transform.RotateAround(boccino.transform.position, new Vector3(0, -1, 0), Mathf.Rad2Deg * angZ);
                // Midpoint between boccino and the turned cue in x and z, at boccino's height. The
                // ray then runs from boccino directly away from it.
                Vector3 puntarrivo = new Vector3(boccino.transform.position.x + 0.5f * (this.transform.position.x - boccino.transform.position.x), boccino.transform.position.y, boccino.transform.position.z + 0.5f * (this.transform.position.z - boccino.transform.position.z));
                Vector3 direzione = (boccino.transform.position - puntarrivo).normalized;
                rd.GetComponent<LineRenderer>().enabled = true;
                Ray rayrd = new Ray(boccino.transform.position, direzione);
                RaycastHit hitrd;
                if (Physics.Raycast(rayrd, out hitrd, Mathf.Infinity))
                {
                    rd.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
                    rd.GetComponent<LineRenderer>().SetPosition(1, hitrd.point);
                }
                else
                {
                    rd.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                    rd.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                }
                this.transform.RotateAround(boccino.transform.position, new Vector3(0, 1, 0), Mathf.Rad2Deg * angZ);
            }
            else
            {
                rd.GetComponent<LineRenderer>().enabled = false;
            }
        }
        else
        {
            rd.GetComponent<LineRenderer>().enabled = false;
        }


        // The shot repeats each frame until boccino's rigidbody is awake. Frames after the first
        // see zero offsets, because they are cleared below, so they push along the circle
        // direction at the full 0.8 factor.
        if (shoot)
        {
            circle.GetComponent<MeshRenderer>().enabled = false;
            r1.GetComponent<LineRenderer>().enabled = false;
            float angZ = Mathf.Asin(deltaZ/0.8f);
            // Turns the cue by the spin angle for the duration of the push; it is undone further
            // down after the force is applied.
            this.transform.RotateAround(boccino.transform.position, new Vector3(0, -1, 0), Mathf.Rad2Deg * angZ);
            Vector3 direz;
            // With spin the push runs from the turned cue through boccino; without it the push
            // runs from boccino towards the circle marker.
            if (deltaZ != 0 || deltaY != 0)
            {
                direz = boccino.transform.position - this.transform.position;
            }
            else
            {
                direz = circle.transform.position - boccino.transform.position;
            }

            direz = direz.normalized;
            // The force is applied at the midpoint between cue and boccino in x and z, raised by
            // deltaY. A vertical offset therefore moves the point of application off centre.
            float vx = 0.5f * (this.transform.position.x - boccino.transform.position.x) + boccino.transform.position.x;
            float vy = deltaY + boccino.transform.position.y;
            float vz = 0.5f * (this.transform.position.z - boccino.transform.position.z) + boccino.transform.position.z;
            if (!spaccata)
                rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
            // Magnitude = (1 or 0.9 by distance) * (1000 + dosa*2400 + 3715 if spaccata) *
            // cos(angZ) * (0.8 - |deltaY|). With dosa 0.5, no spaccata, distance 12 and no offsets
            // this is 2200 * 0.8 = 1760. The direction is normalized, so it carries no length.
            rb.AddForceAtPosition(((distance >= 10f) ? 1f : 0.9f) * direz * (1000 + dosa.value * 2400 + ((spaccata==true)?3715:0)) * Mathf.Cos(angZ) * (0.8f - Mathf.Abs(deltaY)),new Vector3(vx,vy,vz));
            if (spaccata == true)
            {
                // The argument is ln(dosa*3000 + 3000)/50; with dosa 0 that is ln 3000 / 50, about
                // 0.16.
                boccino.SendMessage("suonaSpaccata", Mathf.Log(dosa.value * 3000f + 3000f) / 50f);
            }
            // Re-centres the impact marker so the next aim starts with no spin.
            impatto.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, impatto.transform.position.z);
            this.transform.RotateAround(boccino.transform.position, new Vector3(0, 1, 0), Mathf.Rad2Deg * angZ);
            // Clears the offsets right after use, so a repeated push on a later frame carries no
            // spin.
            deltaZ=deltaY = 0f;
            // Confirmation only comes once boccino is awake. GControl receives Shot with
            // spaccata's value before it is cleared. Clearing replaced makes the next touch on the
            // ball turn the cue rather than move the ball. Hiding stecca blocks Shoot and all
            // aiming until NewAbilitaStecca runs again.
            if (!boccino.GetComponent<Rigidbody>().IsSleeping())
            {
                GControl.SendMessage("Shot", spaccata);
                shoot = false;
                spaccata = false;
                replaced = false;
                stecca.GetComponent<MeshRenderer>().enabled = false;
                raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
            }
            // Skips placement and touch handling on every frame a shot is pending.
            return;
        }


        if (prime)
        {
            prime = false;
            // Subtracting (-1.6, 0, 0) puts the cue and camera1 1.6 units along +x from boccino.
            this.transform.position = boccino.transform.position - new Vector3(-1.6f, 0, 0);
            camera1.transform.position = boccino.transform.position - new Vector3(-1.6f, 0, 0);
            // Casts from camera1 away from boccino up to 44*k units. If something is hit, the cue
            // faces along the vector from a point k above boccino's height at the hit to the cue;
            // otherwise it simply faces boccino.
            Ray ray1 = new Ray(camera1.transform.position, camera1.transform.position -boccino.transform.position);
            RaycastHit hit1;
            
                if (Physics.Raycast(ray1, out hit1, 44f*k))
                {
                    angle = Mathf.Rad2Deg*Mathf.Atan2(k, hit1.distance);
                    var relativePos = this.transform.position - new Vector3(hit1.point.x, boccino.transform.position.y+k ,hit1.point.z);
                    this.transform.rotation = Quaternion.LookRotation(relativePos);
                }
                else
                {
                    angle = 0f;
                   this.transform.LookAt(boccino.transform.position);
                }
            camera1.transform.LookAt(boccino.transform.position);
            stecca.GetComponent<MeshRenderer>().enabled = true;
            // The aim ray leaves boccino on the side facing away from camera1. The straight line
            // raggio ends where it first hits, or collapses to the origin on a miss.
            Ray rayr = new Ray(boccino.transform.position, (boccino.transform.position - camera1.transform.position));
            RaycastHit hitray;
            if (Physics.Raycast(rayr, out hitray, Mathf.Infinity))
            {
                raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
                raggio.GetComponent<LineRenderer>().SetPosition(1, hitray.point);
            }
            else
            {
                raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
            }
            RaycastHit cerchio;
            // A 0.8-radius sphere cast along the aim. Where it stops, the circle is placed one
            // radius off the hit surface. The name test decides whether the hit counts as a struck
            // object ("all" in the name) or just a surface.
            if (Physics.SphereCast(rayr, 0.8f, out cerchio, Mathf.Infinity))
            {
                if (cerchio.collider.gameObject.name.Contains("all"))
                {
                    circle.transform.position = cerchio.point + cerchio.normal * 0.8f;
                    // alpha is the angle between the normal and the direction from circle to
                    // boccino. Above 22.5 degrees the circle's offset is retuned: up to 45 it
                    // grows linearly (alpha 30 gives 0.0029*30 + 0.7714 = 0.8584), up to 50 it is
                    // 0.92, beyond that 0.7. alpha is then measured again.
                    alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                    if (alpha > 22.5) {
                        if (alpha <= 45)
                        {
                            circle.transform.position = cerchio.point + cerchio.normal * (0.0029f * alpha + 0.7714f);
                        }
                        if (alpha > 45 && alpha <= 50)
                        {
                            circle.transform.position = cerchio.point + cerchio.normal * (0.92f);
                        }
                        if (alpha > 50)
                        {
                            circle.transform.position = cerchio.point + cerchio.normal * (0.7f);
                        }
                        alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                    }
                    distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
                    r1.GetComponent<LineRenderer>().SetPosition(0, cerchio.point);
                    // Beyond 50 degrees the path line has zero length, so no path is shown for
                    // such a thin contact.
                    if(alpha > 50) {
                        r1.GetComponent<LineRenderer>().SetPosition(1, cerchio.point);
                    }
                    else {
                        float maxR = 100f;
                        // The path runs into the struck object, opposite the normal, for 7.5 *
                        // cos²(alpha) * dosa units. With alpha 0 and dosa 1 that is 7.5 units; at
                        // alpha 45 it halves.
                        Vector3 dirr = cerchio.point - cerchio.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
                        // Casts from the struck object's centre away from the contact point to
                        // find the nearest obstacle. When the path would run past that obstacle by
                        // more than 0.8 units, it stops at the obstacle's hit point instead.
                        Ray raym = new Ray(cerchio.collider.gameObject.transform.position, cerchio.collider.gameObject.transform.position-cerchio.point);
                        RaycastHit muro;
                        if (Physics.Raycast(raym, out muro, Mathf.Infinity))
                        {
                            maxR = muro.distance + 0.8f;
                        }
                        r1.GetComponent<LineRenderer>().SetPosition(1, (Vector3.Distance(cerchio.point, dirr) > maxR)?muro.point:dirr);
                    }
                    circle.GetComponent<MeshRenderer>().enabled = true;
                    r1.GetComponent<LineRenderer>().enabled = true;
                }
                else
                {
                    // A hit on something not named with "all" only places the circle 0.8 back from
                    // the straight line's end along the aim, and r1 is hidden.
                    Vector3 direz = (hitray.point - boccino.transform.position).normalized;
                    circle.transform.position = hitray.point - direz*0.8f;
                    circle.GetComponent<MeshRenderer>().enabled = true;
                    r1.GetComponent<LineRenderer>().enabled = false;
                }
            }
            else
            {
                // If the sphere cast finds nothing, neither marker nor path is shown.
                circle.GetComponent<MeshRenderer>().enabled = false;
                r1.GetComponent<LineRenderer>().enabled = false;
            }
        }




        // Only the first touch is read; further fingers are ignored.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            switch (Input.GetTouch(0).phase)
            {
                case TouchPhase.Began:

                    // Touches starting in the left or bottom tenth of the screen (192 px on a
                    // 1920-wide screen) set nomove. Such a touch cannot aim until it ends.
                    if (touch.position.x < Screen.width / 10 || touch.position.y < Screen.height / 10)
                    {
                        nomove = true;
                    }

                    if (!viewcam.isActiveAndEnabled)
                    {
                        Ray ray;
                        // Picks the ray from whichever view is active: cam2, then cam3, else the
                        // main camera.
                        if (cam2.isActiveAndEnabled)
                        {
                            ray = cam2.ScreenPointToRay(touch.position);
                        }
                        else if (cam3.isActiveAndEnabled)
                        {
                            ray = cam3.ScreenPointToRay(touch.position);
                        }
                        else
                        {
                            ray = Camera.main.ScreenPointToRay(touch.position);
                        }

                        // The ball's collider is enlarged to radius 2 only for this raycast so a
                        // near miss still counts, then set to 0.5 afterwards regardless of its
                        // earlier value.
                        boccino.GetComponent<SphereCollider>().radius = 2f;
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
                        {
                            // A touch on an object whose name ends in "all" enables moving or
                            // turning by replaced. A touch anywhere else, or in viewcam, disables
                            // both.
                            if(hit.collider.gameObject.name.EndsWith("all")) {
                                canmove = replaced;
                                canturn = !replaced;
                        }
                        else
                        { canmove = canturn = false; }
                        }
                        else
                        { canmove = canturn = false; }
                        boccino.GetComponent<SphereCollider>().radius = 0.5f;
                    }
                    else
                    { canmove = canturn = false; }
                    break;

                case TouchPhase.Stationary:
                    if (nomove == true)
                    {
                        break;
                    }

                    // A resting touch turns the cue and camera1 around boccino at a fixed 75
                    // degrees per second while canturn is set.
                    deltapos = touch.deltaPosition;

                    if (!viewcam.isActiveAndEnabled && stecca.GetComponent<MeshRenderer>().enabled && canturn)
                    {
                        // Same cue orientation as in the prime block, redone before each turn
                        // step.
                        Ray ray1 = new Ray(camera1.transform.position, camera1.transform.position - boccino.transform.position);
                        RaycastHit hit1;
                        if (Physics.Raycast(ray1, out hit1, 44f * k))
                        {
                            angle = Mathf.Rad2Deg * Mathf.Atan2(k, hit1.distance);
                            Vector3 relativePos = transform.position - new Vector3(hit1.point.x, boccino.transform.position.y + k, hit1.point.z);
                            transform.rotation = Quaternion.LookRotation(relativePos);
                        }
                        else
                        {
                            angle = 0;
                            this.transform.LookAt(boccino.transform.position);
                        }

                        Vector2 direz2D = new Vector2((boccino.transform.position.x) - (transform.position.x), boccino.transform.position.z - (transform.position.z));
                        // The Vector2 arguments convert to Vector3 with z = 0, so only the z of
                        // the cross product is non-zero. Its sign chooses the turn direction. A
                        // zero delta, usual for a resting finger, gives Mathf.Sign(0) = 1, so the
                        // turn goes the positive way times gira.
                        Vector3 cross1 = Vector3.Cross(direz2D, deltapos);
                        this.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(cross1.z), 0), 75 * Time.deltaTime);
                        camera1.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(cross1.z), 0), 75 * Time.deltaTime);
                        // The Ray constructor normalizes its direction and the cast is unbounded,
                        // so the division by 5 has no effect on the result.
                        Ray ray2 = new Ray(boccino.transform.position, (boccino.transform.position - camera1.transform.position) / 5);
                        RaycastHit hitstick;
                        if (Physics.Raycast(ray2, out hitstick, Mathf.Infinity))
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
                            raggio.GetComponent<LineRenderer>().SetPosition(1, hitstick.point);
                        }
                        else
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                            raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                        }
                        // Same guide update as in the prime block, now along ray2.
                        RaycastHit cerchio;
                        if (Physics.SphereCast(ray2, 0.8f, out cerchio, Mathf.Infinity))
                        {
                            if (cerchio.collider.gameObject.name.Contains("all"))
                            {
                                circle.transform.position = cerchio.point + cerchio.normal * 0.8f;
                                alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                if(alpha > 22.5) {
                                    if (alpha <= 45)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.0029f * alpha + 0.7714f);
                                    }
                                    if (alpha > 45 && alpha <= 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.92f);
                                    }
                                    if (alpha > 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.7f);
                                    }
                                    alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                }
                                distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
                                r1.GetComponent<LineRenderer>().SetPosition(0, cerchio.point);
                                if (alpha > 50)
                                {
                                    r1.GetComponent<LineRenderer>().SetPosition(1, cerchio.point);
                                }
                                else
                                {
                                    float maxR = 100f;
                                    Vector3 dirr = cerchio.point - cerchio.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
                                    Ray raym = new Ray(cerchio.collider.gameObject.transform.position, cerchio.collider.gameObject.transform.position - cerchio.point);
                                    RaycastHit muro;
                                    if (Physics.Raycast(raym, out muro, Mathf.Infinity))
                                    {
                                        maxR = muro.distance + 0.8f;
                                    }
                                    r1.GetComponent<LineRenderer>().SetPosition(1, (Vector3.Distance(cerchio.point, dirr) > maxR) ? muro.point : dirr);
                                }
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = true;
                            }
                            else
                            {
                                Vector3 direz = (hitstick.point - boccino.transform.position).normalized;
                                circle.transform.position = hitstick.point - direz * 0.8f;
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = false;
                            }
                        }
                        else
                        {
                            circle.GetComponent<MeshRenderer>().enabled = false;
                            r1.GetComponent<LineRenderer>().enabled = false;
                        }

                    }

                    break;
                case TouchPhase.Moved:

                    if (nomove == true)
                    {
                        break;
                    }

                    if (canturn)
                    {
                        break;
                    }

                    // Drags shorter than 0.3 pixels in a frame are ignored.
                    if (touch.deltaPosition.magnitude < 0.3)
                    {
                        break;
                    }

                    deltapos = touch.deltaPosition;

                    if (!viewcam.isActiveAndEnabled && stecca.GetComponent<MeshRenderer>().enabled)
                    {
                        if (!canmove)
                        {
                            // Without canmove a drag turns the cue by |delta| * 10 * deltaTime
                            // degrees. A 5-pixel move at 0.02 s per frame gives 1 degree, in the
                            // direction chosen by the cross-product sign.
                            Ray ray1 = new Ray(camera1.transform.position, camera1.transform.position - boccino.transform.position);
                            RaycastHit hit1;
                            if (Physics.Raycast(ray1, out hit1, 44f*k))
                            {
                                angle = Mathf.Rad2Deg * Mathf.Atan2(k, hit1.distance) ;
                                Vector3 relativePos = transform.position - new Vector3(hit1.point.x, boccino.transform.position.y + k, hit1.point.z);
                                transform.rotation = Quaternion.LookRotation(relativePos);
                            }
                            else
                            {
                                angle = 0;
                                this.transform.LookAt(boccino.transform.position);
                            }

                            Vector2 direz2D = new Vector2((boccino.transform.position.x) - (transform.position.x), boccino.transform.position.z - (transform.position.z));
                            Vector3 cross1 = Vector3.Cross(direz2D, deltapos);
                            this.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(cross1.z), 0), touch.deltaPosition.magnitude * 10 * Time.deltaTime);
                            camera1.transform.RotateAround(boccino.transform.position, new Vector3(0, gira * Mathf.Sign(cross1.z), 0), touch.deltaPosition.magnitude * 10 * Time.deltaTime);
                        }
                        else
                        {
                            float vX = 0;
                            float vZ = 0;
                            // Maps the screen drag to table x and z for the active view. The
                            // default view uses a 45-degree turn (0.7 is about 1/√2), cam2 a
                            // mirrored form of it, and cam3 maps it directly.
                            if (!cam3.isActiveAndEnabled)
                            {
                                if (cam2.isActiveAndEnabled)
                                {
                                    vX = -0.7f * deltapos.x + 0.7f * deltapos.y;
                                    vZ = -0.7f * deltapos.x - 0.7f * deltapos.y;
                                }
                                else
                                {
                                    vX = 0.7f * deltapos.x - 0.7f * deltapos.y;
                                    vZ = 0.7f * deltapos.x + 0.7f * deltapos.y;
                                }
                            }
                            else
                            {
                                vX = deltapos.x;
                                vZ = deltapos.y;
                            }
                            // Moves boccino by a quarter of the mapped drag and clamps x to [-1,
                            // 10.5] and z to [-5, 19]. From x = 10 with vX = 4 the target is 11,
                            // clamped to 10.5.
                            float x = boccino.transform.position.x + vX / 4f;
                            if (x > 10.5f)
                            {
                                x = 10.5f;
                            }
                            if (x < -1)
                            {
                                x = -1;
                            }
                            float z = boccino.transform.position.z + vZ / 4f;
                            if (z > 19)
                            {
                                z = 19;
                            }
                            if (z < -5)
                            {
                                z = -5;
                            }
                            // The shift actually applied after clamping; 0.5 in the example. Cue
                            // and camera1 move by the same amount so their pose relative to
                            // boccino is kept.
                            float spX = x - boccino.transform.position.x;
                            float spZ = z - boccino.transform.position.z;
                            boccino.transform.position = new Vector3(x,boccino.transform.position.y, z);
                            camera1.transform.position = new Vector3(camera1.transform.position.x + spX, camera1.transform.position.y, camera1.transform.position.z + spZ);
                            this.transform.position = new Vector3(this.transform.position.x + spX, this.transform.position.y, this.transform.position.z + spZ);
                        }

                        // Guide refresh after a drag; the /8 scaling is dropped by Ray's
                        // normalization.
                        Ray ray2 = new Ray(boccino.transform.position, (boccino.transform.position - camera1.transform.position) / 8);
                        RaycastHit hitstick;
                        if (Physics.Raycast(ray2, out hitstick, Mathf.Infinity))
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
                            raggio.GetComponent<LineRenderer>().SetPosition(1, hitstick.point);
                        }
                        else
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                            raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                        }

                        RaycastHit cerchio;
                        if (Physics.SphereCast(ray2, 0.8f, out cerchio, Mathf.Infinity))
                        {
                            if (cerchio.collider.gameObject.name.Contains("all"))
                            {
                                circle.transform.position = cerchio.point + cerchio.normal * 0.8f;
                                alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                if (alpha > 22.5)
                                {
                                    if (alpha <= 45)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.0029f * alpha + 0.7714f);
                                    }
                                    if (alpha > 45 && alpha <= 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.92f);
                                    }
                                    if (alpha > 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.7f);
                                    }
                                    alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                }
                                distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
                                r1.GetComponent<LineRenderer>().SetPosition(0, cerchio.point);
                                if (alpha > 50)
                                {
                                    r1.GetComponent<LineRenderer>().SetPosition(1, cerchio.point);
                                }
                                else
                                {
                                    float maxR = 100f;
                                    Vector3 dirr = cerchio.point - cerchio.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
                                    Ray raym = new Ray(cerchio.collider.gameObject.transform.position, cerchio.collider.gameObject.transform.position - cerchio.point);
                                    RaycastHit muro;
                                    if (Physics.Raycast(raym, out muro, Mathf.Infinity))
                                    {
                                        maxR = muro.distance + 0.8f;
                                    }
                                    r1.GetComponent<LineRenderer>().SetPosition(1, (Vector3.Distance(cerchio.point, dirr) > maxR) ? muro.point : dirr);
                                }
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = true;
                            }
                            else
                            {
                                Vector3 direz = (hitstick.point - boccino.transform.position).normalized;
                                circle.transform.position = hitstick.point - direz * 0.8f;
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = false;
                            }

                        }
                        else
                        {
                            circle.GetComponent<MeshRenderer>().enabled = false;
                            r1.GetComponent<LineRenderer>().enabled = false;
                        }
                    }
                    if (viewcam.isActiveAndEnabled)
                    {
                        // Moves the impact marker with the finger. It is hidden once its new
                        // position lies over 100*k pixels from the centre, but it is moved anyway;
                        // Ended then snaps it back.
                        if (Vector2.Distance(new Vector2(impatto.transform.position.x + deltapos.x,
                                                        impatto.transform.position.y + deltapos.y),
                                                        new Vector2(Screen.width / 2f, Screen.height / 2f)) > 100*k)
                        {
                            impatto.enabled = false;
                        }
                        else
                        {
                            impatto.enabled = true;
                        }
                        impatto.transform.position = new Vector3(impatto.transform.position.x + deltapos.x,
                                                        impatto.transform.position.y + deltapos.y, impatto.transform.position.z);
                    }
                    break;
                case TouchPhase.Ended:
                   
                    // Lifting the finger re-enables aiming for the next touch.
                    if (nomove == true)
                    {
                        nomove = false;
                    }

                    if (stecca.GetComponent<MeshRenderer>().enabled)
                    {
                        // Redraws the guides from the final cue position when the touch ends.
                        Ray ray2 = new Ray(boccino.transform.position, boccino.transform.position - camera1.transform.position);
                        RaycastHit hitstick;
                        if (Physics.Raycast(ray2, out hitstick, Mathf.Infinity))
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, boccino.transform.position);
                            raggio.GetComponent<LineRenderer>().SetPosition(1, hitstick.point);
                        }
                        else
                        {
                            raggio.GetComponent<LineRenderer>().SetPosition(0, new Vector3(0, 0, 0));
                            raggio.GetComponent<LineRenderer>().SetPosition(1, new Vector3(0, 0, 0));
                        }

                        RaycastHit cerchio;
                        if (Physics.SphereCast(ray2, 0.8f, out cerchio, Mathf.Infinity))
                        {
                            if (cerchio.collider.gameObject.name.Contains("all"))
                            {
                                circle.transform.position = cerchio.point + cerchio.normal * 0.8f;
                                alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                if (alpha > 22.5)
                                {
                                    if (alpha <= 45)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.0029f * alpha + 0.7714f);
                                    }
                                    if (alpha > 45 && alpha <= 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.92f);
                                    }
                                    if (alpha > 50)
                                    {
                                        circle.transform.position = cerchio.point + cerchio.normal * (0.7f);
                                    }
                                    alpha = Vector3.Angle(boccino.transform.position - circle.transform.position, cerchio.normal);
                                }
                                distance = Vector3.Distance(boccino.transform.position, circle.transform.position);
                                r1.GetComponent<LineRenderer>().SetPosition(0, cerchio.point);
                                if (alpha > 50)
                                {
                                    r1.GetComponent<LineRenderer>().SetPosition(1, cerchio.point);
                                }
                                else
                                {
                                    float maxR = 100f;
                                    Vector3 dirr = cerchio.point - cerchio.normal * 7.5f * Mathf.Pow(Mathf.Cos(alpha * Mathf.Deg2Rad), 2) * dosa.value;
                                    Ray raym = new Ray(cerchio.collider.gameObject.transform.position, cerchio.collider.gameObject.transform.position - cerchio.point);
                                    RaycastHit muro;
                                    if (Physics.Raycast(raym, out muro, Mathf.Infinity))
                                    {
                                        maxR = muro.distance + 0.8f;
                                    }
                                    r1.GetComponent<LineRenderer>().SetPosition(1, (Vector3.Distance(cerchio.point, dirr) > maxR) ? muro.point : dirr);
                                }
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = true;
                            }
                            else
                            {
                                Vector3 direz = (hitstick.point - boccino.transform.position).normalized;
                                circle.transform.position = hitstick.point - direz * 0.8f;
                                circle.GetComponent<MeshRenderer>().enabled = true;
                                r1.GetComponent<LineRenderer>().enabled = false;
                            }
                        }
                        else
                        {
                            circle.GetComponent<MeshRenderer>().enabled = false;
                            r1.GetComponent<LineRenderer>().enabled = false;
                        }
                    }
                    if (viewcam.isActiveAndEnabled)
                    {
                        if(Vector2.Distance(new Vector2(impatto.transform.position.x,
                                                        impatto.transform.position.y),
                                                        new Vector2(Screen.width/2f,Screen.height/2f)) > 100*k )
                        {
                            // A marker left beyond 100*k pixels from the centre returns to the
                            // centre, so both offsets become 0.
                            impatto.transform.position = new Vector3(Screen.width/2f, Screen.height/2f,impatto.transform.position.z);
                        }
                        // Scales the marker offset to the spin range. With k = 1 and the marker 50
                        // px right of centre, deltaZ = 50*0.8/100 = 0.4, which the shot turns into
                        // a 30-degree angle.
                        deltaZ = (impatto.transform.position.x - Screen.width / 2f)*0.8f/(100*k); //raggio di sensibilità : 100
                        deltaY = (impatto.transform.position.y - Screen.height / 2f)*0.8f/(100*k);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Arms a shot for the next Update. Without network reachability it instead sends MsgNet to
    /// GControl and leaves shoot unset. A shot already pending or a hidden stecca also leaves it
    /// unchanged.
    /// </summary>
    public void Shoot()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GControl.SendMessage("MsgNet", true);
        }
        else
        {
            if (!shoot && stecca.GetComponent<MeshRenderer>().enabled)
            {
                shoot = true;
            }
        }
    }

    /// <summary>
    /// tiro 1 enables spaccata and replaced, tiro above 1 only replaced, and zero or less neither.
    /// It then requests placement through prime, which the next Update carries out unless the menu
    /// is open or a shot is still pending.
    /// </summary>
    public void NewAbilitaStecca(int tiro)
    {
        if (tiro == 1)
            spaccata = true;
        else
            spaccata = false;
        if (tiro > 0)
            replaced = true;
        else
            replaced = false;
        prime = true;
    }
}
