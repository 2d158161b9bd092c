using System.Collections;
using UnityEngine;
using Xunit;

// One class, so that the tests, sharing the engine stand-in, run one at a time.
public class JobTests {

	GameController game;
	CharacterScript player;

	public JobTests () {
		// Clears the objects, pending Invokes, time, touches and axes left by the previous test;
		// PlayerPrefs is not cleared.
		Engine.NewScene ();
		GameObject controller = new GameObject ();
		controller.tag = "GameController";
		game = controller.AddComponent<GameController> ();
		player = Program.Character ("Player", 0, 0, 0).AddComponent<CharacterScript> ();
	}

	/// <summary>
	/// Each frame is 0.1 seconds, so 10 frames advance Time.time by one second.
	/// </summary>
	static void Play (int frames) {
		for (int i = 0; i < frames; i++) {
			Engine.Frame (0.1f);
		}
	}

	static ChibiScript Chibi (string tag, int layer, float x, float z, GameObject owner) {
		ChibiScript chibi = Program.Character (tag, layer, x, z).AddComponent<ChibiScript> ();
		chibi.owner = owner;
		return chibi;
	}

	/// <summary>
	/// Program.Character gives every character exactly one child model, so this is that model's
	/// material.
	/// </summary>
	static Material Model (Component of) => of.transform.GetChild (0).GetComponent<Renderer> ().material;

	EnemyScript Rival (float x) => Program.Character ("Enemy", 0, x, 20).AddComponent<EnemyScript> ();

	/// <summary>
	/// With TransformDirection's yaw rotation, this is positive for a positive yaw and negative for
	/// a negative one.
	/// </summary>
	float Heading () => player.transform.TransformDirection (Vector3.forward).x;

	[Fact]
	public void RunAndSteer () {
		Input.axes["Horizontal"] = 1;
		// Before isGameStarted is set, the player is expected to stay put even with the axis held.
		Play (1);
		Assert.Equal (0, player.transform.position.z);
		game.isGameStarted = true;
		Play (2);
		Assert.True (player.transform.position.z > 0.19f && player.transform.position.x > 0);
		Assert.True (Heading () > 0);
		// A touch with a negative x delta is expected to turn the player to a negative heading,
		// against the held axis of 1.
		Input.touches.Add (new Touch { deltaPosition = new Vector2 { x = -1 } });
		Play (4);
		Assert.True (Heading () < 0);
		// From y -11 the player is expected to be put back near the origin within one frame; after
		// that, neither isGameOver nor isGameCompleted may let it move.
		player.transform.position = new Vector3 (5, -11, 5);
		Play (1);
		Assert.True (player.transform.position.magnitude < 0.2f);
		Vector3 at = player.transform.position;
		game.isGameOver = true;
		Play (1);
		game.isGameOver = false;
		game.isGameCompleted = true;
		Play (1);
		Assert.Equal (at, player.transform.position);
	}

	[Fact]
	public void CrowdCountAndBest () {
		// Best survives NewScene, so it is reset here.
		PlayerPrefs.SetInt ("Best", 0);
		game.isGameStarted = true;
		GameObject first = new GameObject (), second = new GameObject ();
		first.tag = second.tag = "Me";
		// Expected counts: 0 at 1.9 s and 2 at 2.2 s; after one tag changes, 1 at 4.3 s, while
		// Best keeps the highest count, 2.
		Play (19);
		Assert.Equal (0, player.followers);
		Play (3);
		Assert.Equal (2, player.followers);
		Assert.Equal (2, PlayerPrefs.GetInt ("Best", 0));
		first.tag = "People";
		Play (21);
		Assert.Equal (1, player.followers);
		Assert.Equal (2, PlayerPrefs.GetInt ("Best", 0));
	}

	[Fact]
	public void Recruit () {
		ChibiScript near = Chibi ("People", 12, 0, 3, null), far = Chibi ("People", 12, 0, 6, null), otherLayer = Chibi ("People", 0, 0, -3, null);
		EnemyScript smaller = Rival (-20), equal = Rival (20);
		ChibiScript taken = Chibi ("EnemyF1", 12, -2, -2, smaller.gameObject), kept = Chibi ("EnemyF2", 12, 2, -2, equal.gameObject);
		Play (1);
		// The player is set one above the smaller rival and level with the equal one, so only the
		// smaller rival's follower is expected to be taken, along with near but neither far nor
		// the one on layer 0.
		player.followers = smaller.followers + 1;
		equal.followers = player.followers;
		Play (1);
		foreach (ChibiScript joined in new[] { near, taken }) {
			Assert.Equal (("Me", 13, player.gameObject), (joined.gameObject.tag, joined.gameObject.layer, joined.owner));
			Assert.Same (Model (player), Model (joined));
		}
		Assert.Equal (("People", "People", "EnemyF2"), (far.gameObject.tag, otherLayer.gameObject.tag, kept.gameObject.tag));
	}

	[Fact]
	public void Push () {
		game.isGameStarted = true;
		// The Me and People characters are expected to end 2 further toward negative x, and the
		// EnemyF1 one not to move.
		GameObject[] hit = { Program.Character ("Me", 0, 0.3f, 0.8f), Program.Character ("People", 0, -0.3f, 0.8f), Program.Character ("EnemyF1", 0, 0, 1) };
		Play (1);
		Assert.Equal (-1.7f, hit[0].transform.position.x, 0.01f);
		Assert.Equal (-2.3f, hit[1].transform.position.x, 0.01f);
		Assert.Equal (0, hit[2].transform.position.x);
	}

	[Fact]
	public void Recolour () {
		ChibiScript follower = Chibi ("People", 12, 0, 3, null);
		Play (1);
		Color before = Model (player).color;
		player.changeColor ();
		Assert.NotEqual (before, Model (player).color);
		Assert.Same (Model (player), Model (follower));
	}

	[Fact]
	public void WanderAndFollow () {
		// After one second the wanderer is expected 1 unit along z, and the follower 6.5, toward
		// its rival at z 20.
		ChibiScript wanderer = Chibi ("People", 12, 20, 0, null), follower = Chibi ("EnemyF1", 12, -20, 0, Rival (-20).gameObject);
		Play (10);
		Assert.Equal (1, wanderer.transform.position.z, 0.01f);
		Assert.Equal (6.5f, follower.transform.position.z, 0.01f);
	}

	[Theory]
	[InlineData (3, 1, true, "Me")]
	[InlineData (3, 1, false, "Me")]
	[InlineData (1, 3, true, "EnemyF1")]
	[InlineData (1, 3, false, "EnemyF1")]
	[InlineData (2, 2, true, null)]
	public void Clash (int mine, int theirs, bool mineMoves, string winner) {
		EnemyScript rival = Rival (20);
		// The two stand 0.5 apart, inside SimpleMove's distance of 1, so one SimpleMove from
		// either side sends OnControllerColliderHit; the larger crowd is expected to take the
		// other member, and at equal sizes neither changes.
		ChibiScript me = Chibi ("Me", 13, 20, 0, player.gameObject), enemy = Chibi ("EnemyF1", 12, 20, 0.5f, rival.gameObject);
		player.followers = mine;
		rival.followers = theirs;
		(mineMoves ? me : enemy).GetComponent<CharacterController> ().SimpleMove (Vector3.forward);
		foreach (ChibiScript chibi in new[] { me, enemy }) {
			// A null winner means each member keeps its own side.
			string side = winner ?? (chibi == me ? "Me" : "EnemyF1");
			Assert.Equal ((side, side == "Me" ? 13 : 12, side == "Me" ? player.gameObject : rival.gameObject), (chibi.gameObject.tag, chibi.gameObject.layer, chibi.owner));
		}
	}

	[Fact]
	public void RivalCrowdSize () {
		EnemyScript rival = Rival (20);
		ChibiScript[] crowd = { Chibi ("EnemyF1", 12, 18, 20, rival.gameObject), Chibi ("EnemyF1", 12, 22, 20, rival.gameObject) };
		// EnemyScript's Start schedules followCount 2 seconds after the first frame, and each call
		// schedules the next, so the counts land near 2.1 and 4.1 seconds, within 22 and 43
		// frames.
		Play (22);
		Assert.Equal (2, rival.followers);
		crowd[0].owner = player.gameObject;
		Play (21);
		Assert.Equal (1, rival.followers);
	}

	[Fact]
	public void Rankings () {
		// Profiles with more followers are expected to sort first, and a rival with fewer
		// followers after one with more.
		IComparer byProfile = new sortProfileObjects (), byRival = new sortObjects ();
		GameObject small = Rival (0).gameObject, big = Rival (5).gameObject;
		big.GetComponent<EnemyScript> ().followers = 4;
		Assert.Equal ((-1, 0), (byProfile.Compare (new UserProfile { follower = 4 }, new UserProfile ()), byProfile.Compare (new UserProfile (), new UserProfile ())));
		Assert.Equal ((1, 0), (byRival.Compare (small, big), byRival.Compare (big, big)));
	}
}
