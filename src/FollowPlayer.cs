/*
 * Every updateTime seconds while enabled, moves this object to the player target's position scaled
 * by positionScalar.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {
	private const string UpdatePositionName = "UpdatePosition";

	[SerializeField]
	private Vector3 positionScalar = new Vector3(1f, 0f, 1f);

	[SerializeField]
	private float updateTime = 1f;

	private void OnEnable()
	{
		InvokeRepeating(UpdatePositionName, updateTime, updateTime);
	}

	private void OnDisable()
	{
		CancelInvoke(UpdatePositionName);
	}
	
	private void UpdatePosition()
	{
		if (GameManager.Instance.Target == null) {
			return;
		}

		Vector3 pos = GameManager.Instance.Target.position;
		// The default scalar (1,0,1) keeps x and z and zeroes height, so (5,3,8) becomes (5,0,8).
		pos.Scale(positionScalar);

		transform.position = pos;
	}
}
