/*
 * Sets up a pooled vehicle the first time it is enabled, scaling its drive and armor by the
 * upgrade multipliers of its catalog entry, and reports a capture rate that falls as speed rises.
 */
using UnityEngine;

public class Car : Vehicle {
    public UserCar OurCar;
    protected PurchaseableVehicle ThisVehicle;

    [SerializeField]
    private float maxMPHCapture = 15f;

    private bool _setup;
	
	public override void Enable(StateObjectBase lastState)
	{
		base.Enable (lastState);
		
		transform.SetParent(null);
		
		if (!_setup)
		{
			SetupVehicle ();
			_setup = true;
		}
	}
	
	public override void Disable(StateObjectBase newState)
	{
		base.Disable (newState);
	}
	
	protected virtual void SetupVehicle()
    {
        if (OurCar == null || Damage == null) {
			Debug.LogWarning ("Car or collider damage null for vehicle!");
			return;
		}
		
		ThisVehicle = GameManager.Instance.GetVehicle(this);

        if (ThisVehicle != null) {
            OurCar.SetTopSpeedMultiplier(ThisVehicle.TopSpeed.GetMultiplier());
            OurCar.SetAccelerationMultiplier(ThisVehicle.Acceleration.GetMultiplier());
            Damage.SetArmorMultiplier(ThisVehicle.Armor.GetMultiplier());
        }
    }

    public override float CaptureRate()
    {
        // Example: with maxMPHCapture 15 and speed 6, the rate is 1 - 0.4 = 0.6; at 15 or more it
        // is 0.
        return 1f - Mathf.Clamp(OurCar.Speed / maxMPHCapture, 0f, 1f);
    }
}
