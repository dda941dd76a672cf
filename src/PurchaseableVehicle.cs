/*
 * Catalog entry for a car with three upgradeable aspects, whose IDs and types SetValues must fill
 * before any stage lookup. Buying checks cash and bought state in the save, deducts the cost and
 * saves at once.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseableVehicle
{
    public Car Car;
    public string FullName;
    public GameObject Icon;
    public int Cost;

    public UpgradeAbleVehicleAspect Armor;
    public UpgradeAbleVehicleAspect TopSpeed;
    public UpgradeAbleVehicleAspect Acceleration;

	#region Properties
	public string ID 
	{ 
		get { return Car.ID; }
	}
	#endregion

    #region Interface
    public UpgradeAbleVehicleAspect GetComponent(UpgradeType type)
    {
        switch (type) {
            case UpgradeType.Acceleration:
                return Acceleration;
            case UpgradeType.Armor:
                return Armor;
            case UpgradeType.TopSpeed:
                return TopSpeed;
            default:
                // Any other UpgradeType value throws.
                throw new UnassignedReferenceException();
        }
    }

    public void SetValues()
    {        
        Armor.Setup(Car.ID, UpgradeType.Armor);
		TopSpeed.Setup(Car.ID, UpgradeType.TopSpeed);
		Acceleration.Setup(Car.ID, UpgradeType.Acceleration);
    }

	public bool Bought()
	{
		return SaveData.CurrentSave.GetVehicle(ID).Bought;
	}

	public bool CanBuy()
	{
		// Example: with 500 cash, an unbought car costing 500 can be bought; with 499 it can't.
		return Cost <= SaveData.CurrentSave.Cash && !Bought();
	}

	public void Buy()
	{
		if (!CanBuy()) { return; }

		SaveData.CurrentSave.GetVehicle(ID).Bought = true;
		SaveData.CurrentSave.SubtractFromCash(Cost);
		DataSaver.Save();
	}
	#endregion
}
