using UnityEngine;

public class UserColliderDamage : ColliderDamage {
    [SerializeField]
    protected StateObjectBase _stateObjectBase;

    public override Transform Destroy()
    {
        // Velocity is read before the base Destroy, which may recycle this object.
        Vector3 velocity = Vector3.zero;
        Rigidbody rigidbody = GetComponent<Rigidbody>();
        if (rigidbody != null) {
            velocity = rigidbody.velocity;
        }

        Transform instantiatedObject = base.Destroy();

        // The vehicle is counted, and the player dies, only when base.Destroy returned a
        // transform, since it returns null if the object was already destroyed.
        if (instantiatedObject != null) {
            GameManager.Instance.ReportDestroyedVehicle();

            if (GameManager.IsCurrentPlayerObject(_stateObjectBase)) {
                GameManager.Instance.Die(instantiatedObject, velocity);
            }
        }

        return instantiatedObject;
    }

    public override void Damage(float amount, bool useCollisionMultiplier, DamageSource source)
    {
        if (GameManager.IsCurrentPlayerObject(_stateObjectBase)) {
            // The health bar is updated with the predicted value before the base applies damage,
            // so it can show a value below zero.
            float newHealth = Health - (amount * (useCollisionMultiplier ? _impulseDmgMultiplier : 1f));
            UIManager.Instance.UpdatePlayerHealth(newHealth);
        }

        base.Damage(amount, useCollisionMultiplier, source);
    }
}
