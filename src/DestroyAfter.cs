/*
 * Recycles its object _destroyTime seconds after each enable; disabling cancels the pending call,
 * so no stale timer fires.
 */
using UnityEngine;

public class DestroyAfter : MonoBehaviour {
	private const string DestroyObjectName = "DestroyObject";

	[SerializeField]
	private float _destroyTime = 5f;

	private void OnEnable()
	{
		Invoke(DestroyObjectName, _destroyTime);
	}

	public void DestroyObject()
	{
		gameObject.Recycle();
	}

	private void OnDisable()
	{
		CancelInvoke(DestroyObjectName);
	}
}
