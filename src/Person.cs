/*
 * On-foot player state that shows its current health in the UI when entered and turns its collider
 * on and off together with its toggled scripts.
 */
using UnityEngine;

public class Person : StateObjectBase 
{
	[SerializeField]
	private Collider _collider;

	[SerializeField]
	private UserColliderDamage _colliderDamage;

	public override void Enable(StateObjectBase lastState)
	{				
        UIManager.Instance.UpdatePlayerHealth(_colliderDamage.Health);
        base.Enable(lastState);
	}

	public override void Disable(StateObjectBase newState)
	{
		base.Disable (newState);
	}

	protected override void ToggleScripts(bool enabled)
	{
		base.ToggleScripts(enabled);

		_collider.enabled = enabled;
	}
}
