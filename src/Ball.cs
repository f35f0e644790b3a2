/*
 * Tracks one ball's physics and uses SendMessage to tell the controller about the end of a shot,
 * pocketing, the first ball contact and cushion hits, playing matching sounds.
 */
using System;
using UnityEngine;

public class Ball : MonoBehaviour {

	public GameObject GControl;
	public AudioClip breakSnd;
	public AudioClip cushSnd;
	public AudioClip bucaSnd;
	AudioSource mysound;
	bool spaccata;
	bool inmovimento;
	Rigidbody mybody;
	

	void Start(){
		inmovimento = false;
		mybody = gameObject.GetComponent<Rigidbody>();
		mysound = gameObject.GetComponent<AudioSource>();
	}
	
	void Update () {
		// A squared speed under 0.014 counts as stopped; EndShot is sent only on the change from
		// moving to stopped.
		if (mybody.velocity.sqrMagnitude < 0.014f){
			mybody.Sleep();
			mybody.ResetInertiaTensor();
			collision = false;
			if (inmovimento) {
				inmovimento = false;
				GControl.SendMessage("EndShot", true);
			}
		}
		else {
			inmovimento = true;
		}
		if (transform.position.y < -64) {
			mysound.volume = 0.25f;
			mysound.PlayOneShot(bucaSnd);
			mybody.Sleep();
			transform.position = new Vector3(transform.position.x, 0, transform.position.z);
			GetComponent<Rigidbody>().useGravity = false;
			GControl.SendMessage("EndShot", true);
			// The ball number is parsed from the first two characters of the material name.
			GControl.SendMessage("PallaInBuca", int.Parse(GetComponent<MeshRenderer>().material.name.Substring(0,2)));
		}
	}

	public void suonaSpaccata (float volume) {
		mysound.volume = volume;
		// The next ball contact then plays breakSnd instead of the force-scaled sound.
		spaccata = true;
	}

	public bool collision;
	
	void OnCollisionEnter(Collision c){
		float force = c.impulse.sqrMagnitude;
		if (c.gameObject.name.Contains("Ball")) {
			if (force > 0) {
				if (spaccata) {
					mysound.PlayOneShot(breakSnd);
					spaccata = false;
				}
				else {
					// A squared impulse of 100 gives a volume of ln(100)/50, about 0.092.
					mysound.volume = Mathf.Log(force) / 50;
					mysound.Play();
				}
			}
			// Only the first ball contact since the ball last stopped reports Collisione.
			if (!collision){
				mybody.collisionDetectionMode = CollisionDetectionMode.Discrete;
				GControl.SendMessage("Collisione", int.Parse(c.gameObject.GetComponent<MeshRenderer>().material.name.Substring(0,2)));
				collision = true;
			}
		}
		if (c.gameObject.name.Contains("Spond") || c.gameObject.name.Contains("shion")) {
			GControl.SendMessage("Sponda", true);
			if (force > 5) {
				mysound.volume = 0.15f;
			}
			else {
				mysound.volume = 0;
			}
			mysound.PlayOneShot(cushSnd);
		}
		if (c.gameObject.name.Contains("Pocket")) {
			GControl.SendMessage("Sponda", true);
		}
	}
}
