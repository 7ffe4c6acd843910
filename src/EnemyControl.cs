/*
 * AI snake that steers by three independently timed decisions: attack, escape and eating. They run
 * in that order each frame and each may overwrite the heading through setPlayerDirection. Escape
 * is skipped while attacking, and eating is skipped while escaping or attacking. Sensing comes
 * from CollisionSystem's near-object query, its raycasts and the active booster list. After the
 * decisions, the update smooths the heading, moves the head from the first body part, keeps it
 * inside 0 to 100 and turns the sprite angle at a capped rate.
 */
using System;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class EnemyControl : Player 
{
	float randomPointTime;
	Vector3 randomPoint;
	float eatingDecisionTime;
	float escapeDecisionTime;
	float attackDecisionTime;
	bool isEscape;
	bool isEject;
	Vector3 inputVectorForMove;
	Vector3 whichDirection;
	float sideViewAngle;
	List<ColInfo> nearObjects;
	float randomFire;
	bool isFire;
	float TurnRate = 750f;
	
	public EnemyControl()
	{
		// Pre-increments the shared counter, so with its starting value of 1 the first enemy
		// created gets ID 2.
		playerID = ++Items.IDs;
		eatingDecisionTime = UnityEngine.Random.Range(0.3f, 0.7f);
		escapeDecisionTime = UnityEngine.Random.Range(0.1f, 0.3f);
		attackDecisionTime = UnityEngine.Random.Range(0.2f, 0.4f);
		nearObjects = new List<ColInfo>();
		sideViewAngle = UnityEngine.Random.Range(25f,50f);
	}
	
	public override void MyStart()
	{
		isDead = false;
		attackDecisionTime = UnityEngine.Random.Range(0.3f, 0.7f);
		bodySize = 1;
		isFire = false;
		randomFire = UnityEngine.Random.Range (3f, 5f);
	}
	
	public override void MyUpdate()
	{
		
		MakeAttackDecision();
		MakeEscapeDecision();
		MakeEatingDecision();
		
		// Alternates bursts of firing lasting 0.2 to 1 second with pauses of 6 to 25 seconds. The
		// first burst starts 3 to 5 seconds after MyStart.
		randomFire -= Time.deltaTime;
		if (randomFire <= 0) {
			if(isFire){
				EndFireJoystick();
				randomFire = UnityEngine.Random.Range(6f,25f);
			}
			else{
				StartFireJoystick();
				randomFire = UnityEngine.Random.Range(0.2f,1);
			}
			isFire = !isFire;
			
		}
		
		// Blends toward tempDirection at a rate of 10 per second and then renormalizes, which
		// turns the heading gradually instead of snapping it.
		_direction = (_direction + tempDirection * Time.deltaTime*10).normalized;
		
		RepositionBodyParts();
		
		// Step length grows with bodySize. For bodySize 100 and speedScale 1, the head sits 1 unit
		// ahead of the first body part.
		head.Position = bodyParts[0].Position + _direction * bodySize * 0.01f * speedScale;
		
		if(head.Position.x < 0 || head.Position.y < 0 || head.Position.x > 100 || head.Position.y > 100)
		{
			randomPointTime = 0;
		}
		
		head.Position = new Vector3(Mathf.Clamp(head.Position.x, 0, 100), Mathf.Clamp(head.Position.y, 0, 100), 0);
		previousPosition = bodyParts[0].Position;
		currentPath.AddPartToHead(head.Position);
		
		
		// The minus 90 degrees offsets the atan2 angle so that 0 points along +Y. TurnRate caps
		// the turn at 750 degrees per second, about 12.5 degrees per frame at 60 frames per
		// second.
		TargetForward = Mathf.Atan2(direction.y,direction.x)*Mathf.Rad2Deg -90;
		if(ForwardAngle != mod(TargetForward, 360))
		{
			float TurnAngle = Mathf.DeltaAngle(ForwardAngle,TargetForward);
			float TurnForwardAmount = Mathf.Min(Mathf.Abs(TurnAngle), TurnRate * Time.deltaTime) * Mathf.Sign(TurnAngle);
			ForwardAngle += TurnForwardAmount;
			ForwardAngle = mod(ForwardAngle, 360);
		}
		
	}
	
	/// <summary>
	/// Runs every 0.4 to 0.9 seconds. Dead mass qualifies only if it is closer and also at a
	/// smaller angle than the best so far. A booster within 10 units needs only a smaller angle,
	/// and it is wrapped in a ColInfo so both kinds share one target.
	/// </summary>
	void MakeAttackDecision()
	{
		if ((attackDecisionTime -= Time.deltaTime) <= 0)
		{
			attackDecisionTime = UnityEngine.Random.Range(0.4f, 0.9f);			
		}
		else
			return;
		
		nearObjects.Clear();
		CollisionSystem.instance.GetNearObjects( head.Position, nearObjects, 5);
		float minDistance = 5;
		float minAngle = 90;
		ColInfo maxScoreObj=null;
		whichDirection = Vector3.zero;
		
		foreach (ColInfo col in nearObjects) {
			Vector2 currentDirection = col.Position - (Vector2) head.Position;
			
			float angle = Mathf.Abs(Vector3.Angle(currentDirection, direction));
			float distance = currentDirection.magnitude;
			if (col.eateabType == EatableType.deadEatable && distance < minDistance && angle < minAngle)
			{
				maxScoreObj = col;
				minDistance = distance;
				minAngle = angle;
			}
		}
		foreach (Booster booster in BoosterManager.instance.activeBoosters) {
			Vector2 currentDirection = (new Vector2(booster.Position.x, booster.Position.y) - (Vector2) head.Position);
			float angle = Mathf.Abs(Vector3.Angle(currentDirection, direction));
			float distance = currentDirection.magnitude;
			if (distance < 10 && angle < minAngle)
			{
				maxScoreObj = new ColInfo(1,null,EatableType.deadEatable,booster.Position);
				minDistance = distance;
				minAngle = angle;
			}
		}
		if (maxScoreObj != null && WillGoEjected(maxScoreObj))
		{
			
			whichDirection =  maxScoreObj.Position- (Vector2)head.Position;
		}
		if (whichDirection != Vector3.zero)
		{
			// After committing to a target, the next attack check is pushed 0.3 to 0.6 seconds
			// further out.
			attackDecisionTime += UnityEngine.Random.Range(0.3f, 0.6f);
			setPlayerDirection (whichDirection);
		}
	}
	void MakeMoveDecision()
	{
		if (isOnAttack)
			return;
		if ((randomPointTime -= Time.deltaTime) <= 0)
		{
			randomPointTime = UnityEngine.Random.Range(1f, 3f);
		}
		inputVectorForMove = randomPoint.normalized;
	}
	/// <summary>
	/// Runs every 0.1 to 0.3 seconds. isEscape is reset on each run, so it stays true only while
	/// EscapeCheck keeps finding an obstacle.
	/// </summary>
	void MakeEscapeDecision()
	{
		if ((escapeDecisionTime -= Time.deltaTime) <= 0)
		{
			escapeDecisionTime = UnityEngine.Random.Range(0.1f, 0.3f);
		}
		else
			return;
		if (isOnAttack)
			return;
		isEscape = false;
		whichDirection = Vector3.zero;
		EscapeCheck(); 
		if (whichDirection != Vector3.zero )
		{
			setPlayerDirection (whichDirection);
			isEscape = true;
		}
	}
	
	/// <summary>
	/// Runs every 0.5 to 1 second over a 15-cell area. It prefers the nearest dead mass within 30
	/// degrees of the heading, then the nearest item within 45 degrees, then the nearest item
	/// overall.
	/// </summary>
	void MakeEatingDecision()
	{
		if ((eatingDecisionTime -= Time.deltaTime) <= 0)
		{
			eatingDecisionTime = UnityEngine.Random.Range(0.5f, 1f);
		}
		else
			return;
		if (isEscape || isOnAttack)
			return;
		
		nearObjects.Clear();
		CollisionSystem.instance.GetNearObjects( head.Position, nearObjects, 15);
		
		float goalDistance = 10000;
		float minDistance = 10000;
		ColInfo goalObj=null;
		ColInfo minDistanceObj=null;
		float ejectDistance = 10000;
		float ejectAngle = 30;
		ColInfo ejectItem = null;
		whichDirection = Vector3.zero;
		
		foreach (ColInfo col in nearObjects) {
			Vector2 currentDirection = col.Position - (Vector2) head.Position;
			
			float angle = Mathf.Abs(Vector3.Angle(currentDirection, direction));
			float distance = currentDirection.magnitude;
			if (angle < 45 && distance < goalDistance)
			{
				goalObj = col;
				goalDistance = distance;
			}
			if (distance < minDistance )
			{
				minDistance = distance;
				minDistanceObj = col;
			}
			if (col.eateabType == EatableType.deadEatable && distance < ejectDistance && angle < ejectAngle)
			{
				ejectItem = col;
				ejectDistance = distance;
			}
			
		}
		if (ejectItem != null && WillGoEjected (ejectItem))
		{
			whichDirection =  (ejectItem.Position)- (Vector2)head.Position;
		}
		else if (goalObj  != null)
		{
			whichDirection =  (goalObj.Position) - (Vector2)head.Position;
		}
		else if (minDistanceObj != null) {
			whichDirection =  (minDistanceObj.Position) - (Vector2)head.Position;
		}
		if (whichDirection != Vector3.zero)
			setPlayerDirection (whichDirection);
	}
	bool WillGoEjected(ColInfo ejectItem)
	{
		return true;
	}
	/// <summary>
	/// RayCast returns 15 when nothing is hit. A front hit closer than 10 steers toward the side
	/// with more room. For left 12 and right 3, the heading rotates by -87 degrees, so a closer
	/// obstacle on the short side gives a sharper turn. Equal sides pick a random angle from -45 to
	/// 44.
	/// </summary>
	void EscapeCheck()
	{
		int distance = 15;
		int front = CollisionSystem.instance.RayCast( head.Position, direction, distance, this);
		int left = CollisionSystem.instance.RayCast( head.Position, Quaternion.AngleAxis(-sideViewAngle, Vector3.forward) * direction, distance, this);
		int right = CollisionSystem.instance.RayCast( head.Position,  Quaternion.AngleAxis(sideViewAngle, Vector3.forward) * direction , distance, this);
		if (front < distance - 5)
		{
			if (left > right)
			{
				whichDirection = Quaternion.AngleAxis(-(90 - right), Vector3.forward) * direction;
			}
			else if (left < right)
			{
				whichDirection =  Quaternion.AngleAxis((90 - left), Vector3.forward) * direction;
			}
			else
			{
				whichDirection = Quaternion.AngleAxis(UnityEngine.Random.Range(-45, 45), Vector3.forward) * direction;
			}
		}
		else
		{
			// With the front clear, the side rays are re-cast at length 10. The snake only
			// swerves, by 50 minus the shorter side distance, if a side hit is closer than 5.
			distance -= 5;
			left = CollisionSystem.instance.RayCast( head.Position, Quaternion.AngleAxis(-sideViewAngle, Vector3.forward) * direction, distance, this);
			right = CollisionSystem.instance.RayCast( head.Position,  Quaternion.AngleAxis(sideViewAngle, Vector3.forward) * direction , distance, this);
			if (left < distance - 5 || right < distance - 5)
			{
				if (left > right)
				{
					whichDirection = Quaternion.AngleAxis(-(50 - right), Vector3.forward) * direction;
				}
				else if (left < right)
				{
					whichDirection =  Quaternion.AngleAxis((50- left), Vector3.forward) * direction;
				}
			}
		}
	}
}
