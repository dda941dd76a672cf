/// <summary>
/// One upgradeable stat of a vehicle, reading its stage from the save by vehicle ID and type, which
/// Setup must set first.
/// </summary>
[System.Serializable]
public class UpgradeAbleVehicleAspect
{
	public int StageCost;
	public float UpgradeMultiplier;
	public int UpgradeStages;

	#region Properties
	public string ID { get; set; }

	public UpgradeType Type { get; set; }

	public int CurrentStage
	{
		get { return SaveData.CurrentSave.GetUpgradeStage(ID, Type); }
	}
    #endregion

    public void Setup(string vehicleID, UpgradeType type)
    {
        ID = vehicleID;
        Type = type;        
    }

    #region Public Methods
    public bool MaxedOut()
    {
        return CurrentStage == UpgradeStages;
    }

    public bool CanUpgrade()
    {
        return GetUpgradeCost() <= SaveData.CurrentSave.Cash && SaveData.CurrentSave.GetVehicle(ID).Bought && !MaxedOut();
    }    

    public void Upgrade()
    {
        if (!CanUpgrade()) { return; }

        SaveData.CurrentSave.SubtractFromCash(GetUpgradeCost());
        SaveData.CurrentSave.UpgradeStage(ID, Type);
        DataSaver.Save();
    }

    public float GetMultiplier()
    {
        // Example: UpgradeMultiplier 0.1 at stage 3 gives 1.2; stage 1 gives exactly 1.
        return 1f + (UpgradeMultiplier * (CurrentStage - 1));
    }

    public int GetUpgradeCost()
    {
        // Cost grows linearly with the current stage, so stage 2 with StageCost 100 costs 200.
        return CurrentStage * StageCost;
    }
    #endregion
}
