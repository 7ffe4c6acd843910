/*
 * Models one worm, player or AI, as a list of body parts starting with the head, plus a linked
 * trail of head positions. MyStart builds the first parts from a skin and a start length. Earn and
 * Loose turn mass into length, bodySize and part count, adding or removing parts and updating the
 * score. RepositionBodyParts, called from MyUpdate in PlayerControl, lays the parts along the
 * trail, and CommonUpdate sheds tail during an attack and runs down the boosters. IsPlayer
 * switches the GUI, camera and growth-rate branches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Player
{

	public float speedScale = 1f; // default is 1f
	/// <summary>
	/// Heading actually used for movement; the direction setter writes tempDirection instead, and
	/// PlayerControl blends that in.
	/// </summary>
	public Vector3 _direction = Vector3.right;
	public Vector3 tempDirection = Vector3.right;

	public bool isDead = false;

	/// <summary>
	/// Set as 1 + length / 800, so length 400 gives 1.5; it scales the parts, their spacing and the
	/// camera.
	/// </summary>
	public float bodySize = 1f;
	public Vector3 previousPosition = Vector3.zero;

	public Transform headTransform;

	public Vector2 Position;
	public float ForwardAngle;
	public float TargetForward;
	public Vector2 MoveVector;

	public float attackMaxDurationTime = 0.5f;

	public string name;

	public SpriteRenderer sprite;
	public int score;
	public int maxScore;

	public Text nameTxt;

	public EnemyAIState aistate;

	public BodyPart head;
	/// <summary>
	/// Index 0 holds the head added by MyStart; higher indices run toward the tail.
	/// </summary>
	public List<GameObj> bodyParts;
	/// <summary>
	/// Trail of head positions, newest at currentPath.head, that RepositionBodyParts lays the parts
	/// along.
	/// </summary>
	public Wormdots currentPath;
	public float length;

	public int minTailCount = 10;
	public Color playerColor;

	public Skin skin;
	public int playerID;

	public float attackTime = 0;
	private bool isNearEndOfAttack = false;
	public bool isOnAttack = false;

	public bool isUsingGhostBooster = false;
	public bool isUsingDoubleGrowBooster = false;
	public bool isUsingMagnet = false;

	/// <summary>
	/// Seconds each booster lasts, and the denominator for its GUI fill bar.
	/// </summary>
	float maxTimeForBoosters = 15.0f;
	public float timeForGhostBooster;
	public float timeForDoubleGrowBooster;
	public float timeForMagnetBooster;

	public bool isHurt = false;

	public Vector3 direction
	{
		get
		{
			return _direction;
		}
		set
		{
			tempDirection = value.normalized;
		}
	}

	public Player()
	{
		currentPath = new Wormdots ();
		bodyParts = new List<GameObj> ();
	}

	public virtual WormPart getHead ()
	{
		return currentPath.head;
	}

	/// <summary>
	/// Requires head to be set already. The random heading from insideUnitCircle is not normalized.
	/// </summary>
	public void MyStart (Vector3 startPosition, int startLength = 0)
	{
		tempDirection = _direction = Random.insideUnitCircle;

		playerColor = new Color (Random.value, Random.value, Random.value);

		if (IsPlayer ()) {
			skin = SkinManager.instance.selectedSkin;
		} else {
			skin = SkinManager.instance.GetRandomSkin ();
		}

		head.Position = startPosition;
		head.Sprite.sprite = skin.Kafa;
		head.partIndex = 0;
		bodyParts.Add (head);


		length = startLength;
		// 10 parts by default, otherwise one per 10 length, so startLength 250 gives 25.
		int upLimit = 10;

		if (length > 0) {
			upLimit = (int)length / 10;
		}
		if (!IsPlayer ()) {
			score = (int)length;
		}
		for (int i = 0; i < upLimit; i++) {
			BodyPart oBodyPart = new BodyPart ();
			GameObject oBody = poolManager.instance.SpawnBodyPart (startPosition);
			oBodyPart.Sprite = oBody.GetComponent<SpriteRenderer> ();
			oBodyPart.Transform = oBody.transform;
			oBodyPart.Position = oBody.transform.position;
			oBodyPart.Sprite.sprite = skin.Govde;
			oBodyPart.partIndex = i + 1;
			bodyParts.Add (oBodyPart);
			currentPath.AddPartToHead (oBody.transform.position);

		}
		ReSortSpriteLayerOrder ();
		ReSizeBodyParts ();
	}

	/// <summary>
	/// Appends a tail part off-screen until RepositionBodyParts moves it onto the trail. It copies
	/// the ghost transparency and draws one sorting order beneath the current last part.
	/// </summary>
	public void addBodyPart ()
	{
		GameObject oBody = poolManager.instance.SpawnBodyPart (new Vector3 (-500, -500, 0));
		BodyPart oBodyPart = new BodyPart ();
		oBodyPart.Sprite = oBody.GetComponent<SpriteRenderer> ();
		oBodyPart.Transform = oBody.transform;
		oBodyPart.Position = oBody.transform.position;
		oBodyPart.Sprite.sprite = skin.Govde;
		oBodyPart.Sprite.color = new Color (1f, 1f, 1f, isUsingGhostBooster ? 0.35f : 1f);
		if (bodyParts.Count > 0) {
			oBodyPart.Sprite.sortingOrder = bodyParts [bodyParts.Count - 1].Sprite.sortingOrder - 1;
		}
		bodyParts.Add (oBodyPart);
		if (bodyParts.Count > 2) {
			bodyParts [bodyParts.Count - 2].Sprite.sprite = skin.Govde;
		}
	}

	/// <summary>
	/// Also drops two dead eatables within 0.35 units of the part; without reUse the object is
	/// parked at (-200, -200) instead of pooled.
	/// </summary>
	public void removeBodyPart (int index, bool reUse = true)
	{
		GameObj removedBodyPart = bodyParts [index];
		bodyParts.RemoveAt (index);
		removedBodyPart.isLive = false;
		for (int i = 0; i < 2; i++) {
			CollisionSystem.instance.AddEateableToMap (Random.insideUnitCircle * 0.35f + (Vector2)removedBodyPart.Position, EatableType.deadEatable);
		}
		if (reUse) {
			poolManager.instance.AddBodyPartsToPool (removedBodyPart.Transform.gameObject);
		} else {
			removedBodyPart.Transform.position = new Vector2 (-200, -200);
		}
	}

	/// <summary>
	/// AI worms gain 1.5 times the value; the player gains 2.2 - bodySize, clamped to 0.4..1, times
	/// it. So at bodySize 1.5, eating 10 gives 7, or 14 with double-grow.
	/// </summary>
	public void Earn (float value)
	{
		if (!IsPlayer ()) {
			value = 1.5f * value;
		} else {
			float scale = 2.2f - bodySize; //when player grows, growth rate decreases.
			scale = Mathf.Clamp (scale, 0.4f, 1f);
			value = scale * value;
		}
		if (isUsingDoubleGrowBooster) {      //eat double mass while this booster is active
			value = value * 2;
		}

		length += value;

		// At most one part is added per call.
		if (length / 10f > bodyParts.Count) {
			bodySize = 1 + (length) / 800;
			addBodyPart ();
			ReSizeBodyParts ();
		}
		score = (int)length;

		if (IsPlayer ()) {
			GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString ();
			if (score > maxScore) {
				maxScore = score;
				GameManager.instance.guiManager.maxScoreInGameTxt.text = maxScore.ToString ();
			}
		}
	}

	public void Loose (int eatenPartIndex, bool isMyPlayer = false)
	{
		if (eatenPartIndex >= bodyParts.Count) {
			return;  //player could lose a part which has not been added yet
		}

		// Parts 0 to eatenPartIndex - 1 survive; index 5 gives length 40 and bodySize 1.05, and
		// index 0 clamps to 0 and kills the worm.
		length = (eatenPartIndex - 1) * 10;
		if (length < 0) {
			length = 0;
		}
		bodySize = 1 + (length) / 800;
		int upLimit = (int)length / 10;

		if (eatenPartIndex == 0) {
			removeBodyPart (0, false);
		}

		// The increment nets to zero, so each pass removes whatever part has shifted into slot
		// eatenPartIndex until the list ends there.
		for (int i = eatenPartIndex; i < bodyParts.Count; i--, i++) {   //regular for loop does not work for removeBodyPart function. 
			removeBodyPart (i);
		}
		if (eatenPartIndex == 0) {
			isDead = true;
			CollisionSystem.instance.ClearPlayer (playerID);
		}
		ReSizeBodyParts ();
		score = (int)length;
		if (IsPlayer ()) {
			GameManager.instance.guiManager.scoreInGameTxt.text = score.ToString ();
		}
	}

	public virtual void MyUpdate ()
	{
	}

	public void CommonUpdate ()
	{
		// attackTime starts at 0, so the first tail part goes on the next frame, then one per
		// attackMaxDurationTime until fewer than minTailCount parts remain.
		if (isOnAttack) {
			attackTime -= Time.deltaTime;
			if (attackTime < 0) {
				Loose (bodyParts.Count - 1);
				attackTime = attackMaxDurationTime;
				if (bodyParts.Count < minTailCount) {
					EndFireJoystick ();
				}
			}
		}

		// Each booster counts down; at zero it ends and hides the player's bar, otherwise the bar
		// shows remaining / 15, e.g. 6 seconds left fills 0.4.
		if (isUsingDoubleGrowBooster) {
			timeForDoubleGrowBooster -= Time.deltaTime;
			if (timeForDoubleGrowBooster <= 0) {
				isUsingDoubleGrowBooster = false;
				if (IsPlayer ()) {
					GameManager.instance.guiManager.growBoosterTimeImage.fillAmount = 0;
					GameManager.instance.guiManager.growBoosterTimeImage.transform.parent.gameObject.SetActive (false);
				}
			} else if (IsPlayer ()) {
				float fill = timeForDoubleGrowBooster / maxTimeForBoosters;
				GameManager.instance.guiManager.growBoosterTimeImage.fillAmount = fill;
			}
		}

		if (isUsingGhostBooster) {
			timeForGhostBooster -= Time.deltaTime;
			if (timeForGhostBooster <= 0) {
				isUsingGhostBooster = false;
				GhostTexture ();
				if (IsPlayer ()) {
					GameManager.instance.guiManager.ghostBoosterTimeImage.fillAmount = 0;
					GameManager.instance.guiManager.ghostBoosterTimeImage.transform.parent.gameObject.SetActive (false);
				}
			} else if (IsPlayer ()) {
				float fill = timeForGhostBooster / maxTimeForBoosters;
				GameManager.instance.guiManager.ghostBoosterTimeImage.fillAmount = fill;
			}
		}

		if (isUsingMagnet) {
			timeForMagnetBooster -= Time.deltaTime;
			if (timeForMagnetBooster <= 0) {
				isUsingMagnet = false;
				if (IsPlayer ()) {
					GameManager.instance.guiManager.magnetBoosterTimeImage.fillAmount = 0;
					GameManager.instance.guiManager.magnetBoosterTimeImage.transform.parent.gameObject.SetActive (false);
				}
			} else if (IsPlayer ()) {
				float fill = timeForMagnetBooster / maxTimeForBoosters;
				GameManager.instance.guiManager.magnetBoosterTimeImage.fillAmount = fill;
			}
		}
	}

	public void ReSizeBodyParts ()
	{
		if (IsPlayer ()) {
			// bodySize 1.5 gives an orthographic size of 10.5.
			GameManager.instance.myCamera.orthographicSize = 9f + (bodySize - 1f) * 3f;
		}
		for (int i = 0; i < bodyParts.Count; i++) {
			bodyParts [i].Scale = bodySize;
		}
	}

	public void GhostTexture ()
	{
		for (int i = 0; i < bodyParts.Count; i++) {
			bodyParts [i].Sprite.color = new Color (1f, 1f, 1f, isUsingGhostBooster ? 0.35f : 1f);
		}
	}

	public void ReSortSpriteLayerOrder ()
	{
		// The head gets the highest order and each later part one less, ending at 100 for the
		// player or 5 for AI; 3 player parts get 102, 101 and 100.
		int order = bodyParts.Count + (IsPlayer () ? 100 : 5);
		for (int i = 0; i < bodyParts.Count; i++) {
			order--;
			bodyParts [i].Sprite.sortingOrder = order;
		}
	}

	public void setPlayerDirection (Vector3 dir)
	{
		direction = dir.normalized;
	}

	/// <summary>
	/// The head moves 5 units per second along direction; each later part sits 0.33 times its scale
	/// behind the previous one, measured along the trail. pathPart walks from the newest trail node
	/// toward older ones as spacing is consumed.
	/// </summary>
	public void RepositionBodyParts ()
	{
		float partDistance = 0.33f;
		partDistance *= bodySize;
		WormPart pathPart = getHead ();
		Vector3 previousPartPosition = Vector3.zero;
		int partCount = bodyParts.Count;
		bool reachedPathEnd = false;

		for (int i = 0; i < partCount; i++) {
			GameObj part = bodyParts [i];
			bool movedAlongPath = false;
			if (i == 0) {
				bodyParts [i].Position += direction * Time.deltaTime * 5f;
				if ((head.Position - pathPart.position).sqrMagnitude < partDistance * partDistance && pathPart.nextPart != null) {
					pathPart = pathPart.nextPart;
				}
				CollisionSystem.instance.AddBodyPart (playerID, part.Scale, bodyParts [i].Position);
			} else {
				float remaining = 0.33f * bodyParts [i].Scale;
				Vector3 toPath = pathPart.position - previousPartPosition;
				// Hops over nodes nearer than the remaining spacing: spacing 0.33 with a node 0.1
				// away lands there with 0.23 left.
				while (toPath.sqrMagnitude < remaining * remaining) {
					movedAlongPath = true;
					remaining -= toPath.magnitude;
					bodyParts [i].Position = pathPart.position;
					if (pathPart.nextPart == null) {
						reachedPathEnd = true;
						break;
					}
					pathPart = pathPart.nextPart;
					toPath = pathPart.position - bodyParts [i].Position;
				}
				// Leftover spacing is stepped toward the next node; if the trail ran out, the part
				// stacks on the previous one.
				if (!reachedPathEnd) {
					if (movedAlongPath) {
						bodyParts [i].Position = bodyParts [i].Position + toPath.normalized * remaining;
					} else {
						bodyParts [i].Position = previousPartPosition + toPath.normalized * remaining;
					}
				} else {
					bodyParts [i].Position = previousPartPosition;
				}
			}
			// The node the tail reached goes to DeletePart, and the tail's collision entry is
			// removed to balance the head's addition.
			if (i == partCount - 1) {
				currentPath.DeletePart (pathPart);
				CollisionSystem.instance.RemoveBodyPart (playerID, bodyParts [i].Position);
			}
			previousPartPosition = bodyParts [i].Position;
		}
	}

	public virtual bool IsPlayer ()
	{
		return false;
	}

	public virtual void EarnExp (float earnedValue)
	{
	}

	public virtual void MyStart ()
	{
	}

	/// <summary>
	/// Floored modulo in [0, b) for positive b, unlike %: mod(-90, 360) = 270.
	/// </summary>
	protected float mod (float a, float b)
	{
		return a - b * Mathf.Floor (a / b);
	}

	public virtual void StartFireJoystick ()
	{
		// Needs minTailCount parts; speed rises tenfold while CommonUpdate sheds the tail.
		if (bodyParts.Count < minTailCount) {
			return;
		}
		isOnAttack = true;
		attackTime = 0;
		speedScale = 10;
	}

	public virtual void EndFireJoystick ()
	{
		isOnAttack = false;
		attackTime = 0;
		speedScale = 1;
	}

	public void UseDoubleGrowBooster ()
	{
		timeForDoubleGrowBooster = maxTimeForBoosters;
		isUsingDoubleGrowBooster = true;
		if (IsPlayer ()) {
			GameManager.instance.guiManager.growBoosterTimeImage.transform.parent.gameObject.SetActive (true);
		}

		if (IsPlayer ()) {
			AnalyticLogManager.GrowBoosterUse ();
		}

	}

	public void UseGhostBooster ()
	{
		timeForGhostBooster = maxTimeForBoosters;
		isUsingGhostBooster = true;
		if (IsPlayer ()) {
			GameManager.instance.guiManager.ghostBoosterTimeImage.transform.parent.gameObject.SetActive (true);
		}

		if (IsPlayer ()) {
			AnalyticLogManager.GhostBoosterUse ();
		}

		// Applies the ghost alpha to existing parts at once.
		GhostTexture ();
	}

	public void UseMagnetBooster ()
	{
		timeForMagnetBooster = maxTimeForBoosters;
		if (IsPlayer ()) {
			GameManager.instance.guiManager.magnetBoosterTimeImage.transform.parent.gameObject.SetActive (true);
		}
		isUsingMagnet = true;
	}
}
