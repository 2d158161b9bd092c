/*
 * Moves one crowd member: while tagged "People" it wanders forward and turns randomly on contact;
 * otherwise it chases the last child of its owner at 1.3 times ownerSpeed. When a player follower
 * and an enemy follower collide, the member whose owner has fewer followers is retagged, recolored
 * and given to the other owner, and its layer is switched to match. Equal counts change nothing.
 */
using UnityEngine;

public class ChibiScript : MonoBehaviour {
	
	public float speed = 1f;
	public float ownerSpeed=5f;
	public float rotateSpeed=1f;
	public GameObject owner;
	Vector3 ResetPos;
	
	void Start () {
		ResetPos =transform.position;
		gameObject.GetComponent<Animator> ().SetInteger ("state", 2);
	}
	
	
	void Update () {

		// Falling below y = -10 returns it to where it started.
		if (transform.position.y < -10) {
			transform.position=ResetPos;
		}

		if (gameObject.tag == "People") {
			CharacterController controller = GetComponent<CharacterController> ();
			Vector3 forward = transform.TransformDirection (Vector3.forward);
			controller.SimpleMove (forward * speed);
		} 
		else  
		{
			// The target is the owner's last child, so the owner needs at least one child.
			transform.LookAt(owner.transform.GetChild(owner.transform.childCount-1));
			CharacterController controller = GetComponent<CharacterController>();
			Vector3 forward = transform.TransformDirection(Vector3.forward);
			// With the default ownerSpeed of 5, it moves at 6.5 units per second.
			controller.SimpleMove(forward * ownerSpeed*1.3f);
		}
	}

	 void OnControllerColliderHit(ControllerColliderHit hit) {
		
		if (hit.moveDirection.y < -0.3f) {return;}

		//if just a people - just rotate
		if (gameObject.tag == "People") {
			// Turns between -30 and 30 degrees, scaled by rotateSpeed.
			transform.Rotate (0, Random.Range (-30f, 30f) * rotateSpeed, 0);
		} 

		//me
		else if (gameObject.tag == "Me" && hit.gameObject.tag.Length >= 6 && hit.gameObject.tag.Substring(0, 6) == "EnemyF") {

			float hitOwnerFollowersCount = hit.gameObject.GetComponent<ChibiScript> ().owner.GetComponent<EnemyScript> ().followers;
			
			float ownerFollowersCount = owner.GetComponent<CharacterScript> ().followers;

			//if owner has less followers - steal
			if (ownerFollowersCount > hitOwnerFollowersCount) {
				// The counts are compared as floats: with 7 against 4 the enemy member joins this
				// owner, and with 4 against 7 this member joins the enemy.
				hit.gameObject.tag = gameObject.tag;
				hit.gameObject.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material = transform.GetChild (0).gameObject.GetComponent<Renderer> ().material;
				hit.gameObject.GetComponent<ChibiScript> ().owner = owner;
				hit.gameObject.layer = 13;
			}
			//else He will steal me
			else if (hitOwnerFollowersCount > ownerFollowersCount) {
				
				gameObject.tag = hit.gameObject.tag;
				transform.GetChild (0).gameObject.GetComponent<Renderer> ().material = hit.gameObject.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material;
				owner = hit.gameObject.GetComponent<ChibiScript> ().owner;
				// Layer 12 puts it back among what the player's scan in CharacterScript can pick
				// up.
				gameObject.layer = 12;
			}

		}

		//enemy
		else if (gameObject.tag.Length >= 6 && gameObject.tag.Substring(0, 6) == "EnemyF" && hit.gameObject.tag == "Me") {

			float hitOwnerFollowersCount = hit.gameObject.GetComponent<ChibiScript>().owner.GetComponent<CharacterScript>().followers;
			
			float ownerFollowersCount = owner.GetComponent<EnemyScript>().followers;
			
			// This mirrors the branch above from the enemy side: a winning enemy takes the player
			// member onto layer 12, and a losing one goes to layer 13 with the "Me" tag.
			if (ownerFollowersCount > hitOwnerFollowersCount) {
				hit.gameObject.tag = gameObject.tag;
				hit.gameObject.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material = transform.GetChild (0).gameObject.GetComponent<Renderer> ().material;
				hit.gameObject.GetComponent<ChibiScript> ().owner = owner;
				hit.gameObject.layer = 12;
			} else if (hitOwnerFollowersCount > ownerFollowersCount) {

				gameObject.tag = hit.gameObject.tag;
				transform.GetChild (0).gameObject.GetComponent<Renderer> ().material = hit.gameObject.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material;
				owner = hit.gameObject.GetComponent<ChibiScript> ().owner;
				gameObject.layer = 13;

			}

		}
	}
}
