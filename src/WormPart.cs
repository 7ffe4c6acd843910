/*
 * One trail node; nextPart leads from the head toward the tail.
 */
using UnityEngine;

public class WormPart
{
	public WormPart nextPart;
	public Vector3 position;
}
