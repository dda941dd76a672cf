/// <summary>
/// Serializable save record of one vehicle's bought flag and upgrade stages, keyed by VID.
/// </summary>
[System.Serializable]
public class VehicleSave
{
	public string VID;

    public bool Bought;

	public int ArmorUpgradeStage;
	public int AccelerationUpgradeStage;
	public int TopSpeedUpgradeStage;
}
