// The host's part: lays out a small scene as the engine would load it, starts the round and plays
// it, printing once a second. The first argument is the horizontal axis (none: straight on).
using System;
using System.Globalization;
using UnityEngine;

public static class Program {

	// A character as the scene holds it: a CharacterController, an Animator and a child model.
	public static GameObject Character (string tag, int layer, float x, float z) {
		GameObject character = new GameObject ();
		character.tag = tag;
		character.layer = layer;
		character.transform.position = new Vector3 (x, 0, z);
		character.AddComponent<CharacterController> ();
		character.AddComponent<Animator> ();
		GameObject model = new GameObject ();
		model.AddComponent<Renderer> ();
		model.transform.SetParent (character.transform);
		return character;
	}

	public static void Main (string[] args) {
		GameObject controller = new GameObject ();
		controller.tag = "GameController";
		GameController game = controller.AddComponent<GameController> ();
		CharacterScript player = Character ("Player", 0, 0, 0).AddComponent<CharacterScript> ();
		EnemyScript rival = Character ("Enemy", 0, 0, 16).AddComponent<EnemyScript> ();
		for (int i = -1; i <= 1; i++) {
			GameObject wanderer = Character ("People", 12, i * 2, 7);
			wanderer.transform.Rotate (0, 180, 0);
			wanderer.AddComponent<ChibiScript> ();
		}
		for (int i = -1; i <= 1; i += 2) {
			Character ("EnemyF1", 12, i, 15).AddComponent<ChibiScript> ().owner = rival.gameObject;
		}
		Input.axes["Horizontal"] = args.Length > 0 ? float.Parse (args[0], CultureInfo.InvariantCulture) : 0;
		game.isGameStarted = true;
		for (int frame = 1; frame <= 160; frame++) {
			Engine.Frame (0.1f);
			if (frame % 10 == 0) {
				Vector3 at = player.transform.position;
				Console.WriteLine ($"{frame / 10,2}s  player ({at.x:0.0}, {at.z:0.0})  followers {player.followers}  rival {rival.followers}  best {PlayerPrefs.GetInt ("Best", 0)}");
			}
		}
	}
}
