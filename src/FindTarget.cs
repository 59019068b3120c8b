/*
 * A homing mover. Each physics step it looks up an Airplane by tag when it has no visible target,
 * slerps its facing toward that target, and always moves forward along its local x axis. Coming
 * within a squared distance of 2 counts as a hit: it drops the target and decrements findTime.
 * Searching stops once findTime is zero, so the default of -1 never reaches zero and searches
 * without limit. OnEnable restores findTime to the value captured in Awake.
 */
using UnityEngine;

public class FindTarget : BaseMove
{
	public float delay = 0.0f;
	public int findTime = -1;

	public string targetTag;
	public Airplane target;

	private Transform cachedTransform;
	private int oriFindTime;

	void Awake()
	{
		cachedTransform = gameObject.transform;
		oriFindTime = findTime;
	}

	void FixedUpdate()
	{
		if(pause)
            return;

		DetectTarget();

        if(!target.IsNull() && target.isVisible())
		{
            Vector2 direction = target.transform.position - cachedTransform.position;
			float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

			Vector3 eulerAngles = cachedTransform.rotation.eulerAngles;
			if(Mathf.Abs(eulerAngles.z - angle) > 0.5f)
			    cachedTransform.rotation = Quaternion.Slerp(cachedTransform.rotation, Quaternion.AngleAxis(angle,Vector3.forward),Time.deltaTime * speed);

			if((cachedTransform.position - target.transform.position).sqrMagnitude <= 2f)
			{
				findTime--;
				target = null;
			}
		}

		cachedTransform.Translate(Vector3.right * (Time.deltaTime * speed));
	}

	void DetectTarget()
	{
		if(!target.IsNull() && target.isVisible())
			return;

		if(string.IsNullOrEmpty(targetTag))
			return;

		if(findTime == 0)
			return;
		
		GameObject tmpFindTarget = GameObject.FindGameObjectWithTag(targetTag);

		if(tmpFindTarget != null)
			target = tmpFindTarget.GetComponent<Airplane>();

		return;
	}

	void OnEnable()
	{
		target = null;
		findTime = oriFindTime;
	}
}
