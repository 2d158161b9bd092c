/*
 * Drives the player's character: while the round runs, it walks forward each frame and turns by
 * touch drag or by the horizontal axis. A timer that reschedules itself keeps followers equal to
 * the count of "Me"-tagged objects, and that count also raises the saved best score. A sphere scan
 * then turns nearby neutral or weaker enemy crowd members into followers owned by this object.
 */
using UnityEngine;

public class CharacterScript : MonoBehaviour {

	public float speed = 1f;
	public float rotateSpeed = 8f;
	public float pushPower = 1f;
	public string name="Player";
	public int followers;
	Vector3 ResetPos;
	Color myColor;
	public bool isLost;
	public int kills;
	GameObject gamecontroller;
	
	void Start () {
		followers = 0;
		// Starts the two-second counting loop, so followers stays 0 until the first run.
		Invoke("followCount",2);
		gamecontroller = GameObject.FindGameObjectWithTag ("GameController");
		ResetPos =transform.position;
		myColor = Random.ColorHSV (0f, 1f, 1f, 1f, 0.5f, 1f);
	}
	
	public void changeColor()
	{
		myColor = Random.ColorHSV (0f, 1f, 1f, 1f, 0.5f, 1f);
		gameObject.transform.GetChild (0).gameObject.GetComponent<Renderer> ().material.color = myColor;
	}

	void followCount ()
	{
		Invoke("followCount",2);

		this.followers = GameObject.FindGameObjectsWithTag ("Me").Length;
	}

	void Update () {
		// Nothing happens until the round has started and is neither over nor completed.
		if (gamecontroller.GetComponent<GameController> ().isGameStarted == false ||gamecontroller.GetComponent<GameController> ().isGameOver==true ||gamecontroller.GetComponent<GameController> ().isGameCompleted==true ) {
			return;
		}
		if (transform.position.y < -10) {
			transform.position=ResetPos;
		}
		gameObject.GetComponent<Animator> ().SetInteger("state",2);
		CharacterController controller = GetComponent<CharacterController>();
		Vector3 forward = transform.TransformDirection(Vector3.forward);
		controller.SimpleMove(forward * speed);

		if(Input.touchCount > 0)
		{
			// Only the sign of the first touch's drag counts: any rightward drag turns rotateSpeed
			// degrees that frame.
			if( Input.GetTouch(0).deltaPosition.x > 0.0001)
			{
				transform.Rotate(0,1 * rotateSpeed,0);
			}
			else if( Input.GetTouch(0).deltaPosition.x < -0.0001)
			{
				transform.Rotate(0,-1 * rotateSpeed,0);
			}
			else
			{
				transform.Rotate(0,0 * rotateSpeed,0);
			}
			
		}
		else
		{
			transform.Rotate(0,Input.GetAxis("Horizontal")*rotateSpeed,0);
		}

		// Best only ever rises: with Best at 5 and 7 followers, it becomes 7.
		int best = PlayerPrefs.GetInt("Best",0);
		if (best < this.followers) 
		{
			PlayerPrefs.SetInt("Best",this.followers);
		}
	}

	void LateUpdate()
	{
		//check all followers
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5, 1 << 12);
		// The radius-5 scan sees layer 12 only, and converted members move to layer 13, so later
		// scans skip them.
		for (int i = 0; i < hitColliders.Length; i++) {
			//if people join team
			if (hitColliders[i].gameObject.tag == "People") {

				hitColliders[i].gameObject.tag = "Me";
				hitColliders[i].gameObject.layer = 13;
				hitColliders[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>().material = transform.GetChild(0).gameObject.GetComponent<Renderer>().material;
				hitColliders[i].gameObject.GetComponent<ChibiScript>().owner = gameObject;
			}
			//if he got more small enemy - can takeover
			else if (hitColliders[i].gameObject.tag.Length>= 6 && hitColliders[i].gameObject.tag.Substring(0, 6) == "EnemyF" && hitColliders[i].gameObject.GetComponent<ChibiScript>().owner.GetComponent<EnemyScript>().followers < this.followers) {
				
				// Takeover needs the enemy owner to have strictly fewer followers: 4 against 7
				// converts, but 7 against 7 does not.
				hitColliders[i].gameObject.tag = "Me";
				hitColliders[i].gameObject.layer = 13;
				hitColliders[i].gameObject.transform.GetChild(0).gameObject.GetComponent<Renderer>().material = transform.GetChild(0).gameObject.GetComponent<Renderer>().material;
				hitColliders[i].gameObject.GetComponent<ChibiScript>().owner = gameObject;
			}
		}
	}

	
	void OnControllerColliderHit(ControllerColliderHit hit) {
		if (hit.moveDirection.y < -0.3f) 
		{
			return;
		}
		//characters push forward them if they meet
		GameObject obstacle = hit.collider.gameObject;
		if (obstacle.tag == "Me" || obstacle.tag == "People") {
			
			// Translate uses the obstacle's own axes, so it is shoved 2 units to its local left.
			obstacle.transform.Translate(Vector3.left*2);
		} 
	}
}
