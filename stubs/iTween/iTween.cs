// Stands in for the iTween tweening library: ScaleTo and MoveTo bring the object to the target
// evenly over the given seconds, on the engine stand-in's frames. Not the library's own code.
using UnityEngine;

public class iTween : MonoBehaviour
{
	bool scale;
	Vector3 from, to;
	float duration, elapsed;

	public static void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		Begin (target, true, target.transform.localScale, scale, time);
	}

	public static void MoveTo (GameObject target, Vector3 position, float time)
	{
		Begin (target, false, target.transform.position, position, time);
	}

	static void Begin (GameObject target, bool scale, Vector3 from, Vector3 to, float time)
	{
		var tween = target.AddComponent<iTween> ();
		tween.scale = scale;
		tween.from = from;
		tween.to = to;
		tween.duration = time;
	}

	void Update ()
	{
		elapsed += Time.deltaTime;
		float t = Mathf.Min (elapsed / duration, 1f);
		Vector3 value = from + (to - from) * t;
		if (scale)
			transform.localScale = value;
		else
			transform.position = value;
		if (t >= 1f)
			Destroy (this);
	}
}
