/*
 * Holds the store's selected vehicle and passes each selection to StoreUIManager and the static
 * OnNewVehicleSelected event. Buy and upgrade calls check eligibility, act, then select the same
 * vehicle again with updatePrefs true, so the UI rebuilds and the last used car is stored.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
    public static VehicleSelected OnNewVehicleSelected;
    public delegate void VehicleSelected(PurchaseableVehicle vehicle);

    public PurchaseableVehicle SelectedVehicle { get; set; }

    public static StoreManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void SelectVehicle(string id, bool updatePrefs)
    {
        SelectedVehicle = GameManager.Instance.GetVehicle(id);
        StoreUIManager.Instance.SelectVehicle(SelectedVehicle);

        // The event may have no subscribers.
        if (OnNewVehicleSelected != null)
        {
            OnNewVehicleSelected(SelectedVehicle);
        }

        // Only bought vehicles are remembered, and only with updatePrefs true, so browsing an
        // unowned car never makes it the last used one.
        if (SelectedVehicle.Bought() && updatePrefs)
        {
            SaveData.CurrentSave.LastUsedCar = id;
        }
    }

    public void UpgradeArmor()
    {
        if (!CanUpgrade(UpgradeType.Armor))
        {
            return;
        }

        SelectedVehicle.GetComponent(UpgradeType.Armor).Upgrade();

        SelectVehicle(SelectedVehicle.ID, true);
    }

    public void UpgradeTopSpeed()
    {
        if (!CanUpgrade(UpgradeType.TopSpeed))
        {
            return;
        }

        SelectedVehicle.GetComponent(UpgradeType.TopSpeed).Upgrade();

        SelectVehicle(SelectedVehicle.ID, true);
    }

    public void UpgradeAcceleration()
    {
        if (!CanUpgrade(UpgradeType.Acceleration))
        {
            return;
        }

        SelectedVehicle.GetComponent(UpgradeType.Acceleration).Upgrade();
        SelectVehicle(SelectedVehicle.ID, true);
    }

    public bool CanUpgrade(UpgradeType type)
    {
        return SelectedVehicle.GetComponent(type).CanUpgrade();
    }

    public bool CanBuy(string vehicleID)
    {
        return CanBuy(GameManager.Instance.GetVehicle(vehicleID));
    }

    public bool CanBuy(PurchaseableVehicle vehicle)
    {
        return vehicle.CanBuy();
    }

    public void Exit()
    {
        // Selecting again with updatePrefs true records the current vehicle, if bought, before
        // saving.
        Instance.SelectVehicle(Instance.SelectedVehicle.ID, true);
        DataSaver.Save();
    }

    public void BuyVehicle()
    {
        if (!CanBuy(SelectedVehicle))
        {
            return;
        }

        SelectedVehicle.Buy();
        SelectVehicle(SelectedVehicle.ID, true);
    }
}
