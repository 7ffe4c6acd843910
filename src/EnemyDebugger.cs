/*
 * Draws a 5-unit editor line from this object along the heading of the player whose ID is set in
 * id.
 */
using UnityEngine;
using System.Collections;

public class EnemyDebugger : MonoBehaviour 
{
	public int id;
	Player p;
	public bool xx;

	IEnumerator Start () 
	{
		// Waits one second so that the players exist before the lookup.
		yield return new WaitForSeconds(1f);
		p = GameManager.instance.GetPlayerWithID(id);
	}
	void OnDrawGizmos () 
	{
		if(p == null)
			return;
		Gizmos.color = Color.white;
		Gizmos.DrawLine(transform.position, transform.position + p.direction.normalized * 5);
	}
}
