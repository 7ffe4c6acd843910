/*
 * Drives the local player's worm from the joystick. Each MyUpdate turns input into a target
 * heading, blends it into the current heading and lays the body along the trail. It then steps the
 * head, records its new trail node and turns ForwardAngle toward the heading.
 */
using UnityEngine;

public class PlayerControl : Player
{
	Vector3 inputVectorForMove;

	float TurnRate = 750;

	public PlayerControl ()
	{
		playerID = 1;
	}

	public override bool IsPlayer ()
	{
		return true;
	}

	public override void MyStart ()
	{
		isDead = false;
		score = 0;
		maxScore = 0;
		bodySize = 1; // must be 1
		GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString ();
		GameManager.instance.guiManager.maxScoreInGameTxt.text = maxScore.ToString ();
	}

	public override void MyUpdate ()
	{
		// Keys M, H and Q trigger the magnet, an attack and death.
		inputVectorForMove = MoveJoystick.direction;

		if (Input.GetKeyDown (KeyCode.M)) {
			UseMagnetBooster ();
		}

		if (Input.GetKeyDown (KeyCode.H)) {
			StartFireJoystick ();
		}

		if (Input.GetKeyDown (KeyCode.Q)) {
			Loose (0);
		}

		if (isDead) {
			return;
		}

		setPlayerDirection (inputVectorForMove);

		// Zero input leaves tempDirection zero, so the heading holds.
		_direction = (_direction + tempDirection * Time.deltaTime * 10f).normalized;  //normalized

		RepositionBodyParts ();

		head.Position = bodyParts [0].Position + _direction * bodySize * 0.01f * speedScale;

		//clamps values between 0 and 100
		head.Position = new Vector3 (Mathf.Clamp (head.Position.x, 0f, 100f), Mathf.Clamp (head.Position.y, 0f, 100f), 0f);

		previousPosition = bodyParts [0].Position;

		currentPath.AddPartToHead (head.Position);

		if (inputVectorForMove.sqrMagnitude > 0.001f) {  //magnitude is comparably costly, that's why using squaredmagnitude
			inputVectorForMove *= 50;
			TargetForward = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg - 90; //angle calculating
		}

		// Turns at most 750 degrees per second the short way: from 350 toward 10 at 0.02 s per
		// frame, it moves 15 degrees, to 5.
		if (ForwardAngle != mod (TargetForward, 360)) {
			float TurnAngle = Mathf.DeltaAngle (ForwardAngle, TargetForward);
			float TurnForwardAmount = Mathf.Min (Mathf.Abs (TurnAngle), TurnRate * Time.deltaTime) * Mathf.Sign (TurnAngle);
			ForwardAngle += TurnForwardAmount;
			ForwardAngle = mod (ForwardAngle, 360); // player will rotate at shortest angle path
		}
	}
}
