/*
 * Holds the round flags that CharacterScript reads each frame, plus a profile record and two
 * comparers that order profiles or enemy objects by follower count, largest first.
 */
using UnityEngine;
using System.Collections;

class UserProfile
{
	public int follower;
	public Color color;
	public string name;
}

class sortProfileObjects : IComparer   {
	
	int IComparer.Compare( System.Object a, System.Object b )    {
		
		int ax = ((UserProfile)a).follower;
		int bx = ((UserProfile)b).follower;
		
		
		// Returns 1 when a has fewer, so a sort puts larger counts first: 3 and 9 order as 9, 3.
		if (ax < bx) 
		{
			return 1;
		}
		if(ax > bx)
		{
			return -1;
		}
		return 0;
	}
}

class sortObjects : IComparer   {
	
	int IComparer.Compare( System.Object a, System.Object b )    {
		
		EnemyScript ax = ((GameObject)a).GetComponent<EnemyScript>();
		EnemyScript bx = ((GameObject)b).GetComponent<EnemyScript>();
		
		
		if (ax.followers < bx.followers) 
		{
			return 1;
		}
		if(ax.followers > bx.followers)
		{
			return -1;
		}
		return 0;
	}
}

/// <summary>
/// The round's state, on the object tagged "GameController".
/// </summary>
public class GameController : MonoBehaviour {

	public bool isGameStarted;
	public bool isGameOver;
	public bool isGameCompleted;
}
