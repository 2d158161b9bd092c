using UnityEngine;

/// <summary>
/// A rival leader. followers is the size of its crowd: the ChibiScripts it owns.
/// </summary>
public class EnemyScript : MonoBehaviour {

	public int followers;

	void Start () {
		Invoke("followCount",2);
	}

	void followCount ()
	{
		Invoke("followCount",2);
		followers = 0;
		foreach (ChibiScript chibi in FindObjectsOfType<ChibiScript> ()) {
			if (chibi.owner == gameObject) {
				followers++;
			}
		}
	}
}
