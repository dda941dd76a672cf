/*
 * Player state that shows its damage health in the UI on enable, before the base enable steps run.
 */
using UnityEngine;

public class Vehicle : StateObjectBase
{

    public UserColliderDamage Damage;
    public override void Enable(StateObjectBase lastState)
    {
        UIManager.Instance.UpdatePlayerHealth(Damage.Health);

        base.Enable(lastState);
    }

    public override void Disable(StateObjectBase newState)
    {
        base.Disable(newState);
    }

    public override float CaptureRate() {
        return 1f;
    }
}
