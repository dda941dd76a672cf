/*
 * Drives the store screen for one vehicle at a time. SelectVehicle, called by StoreManager,
 * rewires the buy/upgrade button and the three upgrade buttons, then rewrites names, stage sliders
 * and costs. Opening and closing the upgrade menu set CarSelection.CameraHeight, which
 * CarSelection eases toward. LateUpdate refreshes the cash display every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreUIManager : MenuBase
{
    private const string Max = "Max";
    public static StoreUIManager Instance;

    [SerializeField]
    [Space(15)]
    private float upgradeHeightOffset = 0.1f;

    [Header("Buttons")]
    public Button buyOrUpgradeButton;

    [SerializeField]
    private Text cash = null;

    [SerializeField]
    private Text[] currentVehicleNames = null;

    [SerializeField]
    private GameObject upgradeMenu = null;
    
    [SerializeField]
    [Space(10)]
    private Button armorButton = null;

    [SerializeField]
    private Slider armorStage = null;

    [SerializeField]
    private Text armorAmount = null,
                 armorCost = null;

    [SerializeField]
    [Space(10)]
    private Button accelerationButton = null;

    [SerializeField]
    private Slider accelerationStage = null;

    [SerializeField]
    private Text accelerationAmount = null,
                 accelCost = null;

    [Space(10)]
    [SerializeField]
    private Button topSpeedButton = null;

    [SerializeField]
    private Slider topSpeedStage = null;

    [SerializeField]
    private Text topSpeedAmount = null,
                 topSpeedCost = null;

    [Space(10)]
    [SerializeField]
    private GameObject backButton;

    private float startingOffset;

    private Transform carRotationTarget = null;

    private GameObject currentCar;
    private Text buyOrUpgradeText;

    void Awake()
    {
        Instance = this;
        buyOrUpgradeText = buyOrUpgradeButton.GetComponentInChildren<Text>();
    }

    void Start()
    {
        // Keeps the original height so CloseUpgradeMenu can restore it after OpenUpgradeMenu
        // changes it.
        startingOffset = CarSelection.Instance.CameraHeight;
    }

    /// <summary>
    /// Depth-first: the object itself, then each child with all its descendants.
    /// </summary>
    void SetLayerRecursively(GameObject obj, int newLayer)
    {
        obj.layer = newLayer;

        foreach (Transform child in obj.transform)
        {
            SetLayerRecursively(child.gameObject, newLayer);
        }
    }

    public override void Disable()
    {
        base.Disable();
    }

    public void SelectVehicle(PurchaseableVehicle vehicle)
    {
        // Listeners are cleared first so repeated selections do not stack handlers.
        buyOrUpgradeButton.onClick.RemoveAllListeners();

        // Owned vehicles open the upgrade menu. Unowned ones show their price, and the button buys
        // if CanBuy is true and otherwise opens the in-app purchase screen.
        if (vehicle.Bought())
        {
            buyOrUpgradeButton.onClick.AddListener(OpenUpgradeMenu);
            buyOrUpgradeText.text = LanguageHelper.GetTranslation("upgrade");
        }
        else
        {
            if (vehicle.CanBuy())
            {
                buyOrUpgradeButton.onClick.AddListener(StoreManager.Instance.BuyVehicle);
            }
            else
            {
                buyOrUpgradeButton.onClick.AddListener(IAPUIHandler.Instance.Open);
            }

            buyOrUpgradeText.text = vehicle.Cost.ToCash();
        }

        // Every name label shows the same full name.
        for (int i = 0; i < currentVehicleNames.Length; i++)
        {
            currentVehicleNames[i].text = vehicle.FullName;
        }

        armorButton.onClick.RemoveAllListeners();
        accelerationButton.onClick.RemoveAllListeners();
        topSpeedButton.onClick.RemoveAllListeners();

        // Each upgrade button gets one of these: upgrade when possible; when not maxed but not
        // possible, the purchase screen for owned vehicles or closing the upgrade menu for unowned
        // ones; when maxed, no listener, so the button does nothing.
        if (vehicle.Armor.CanUpgrade())
        {
            armorButton.onClick.AddListener(StoreManager.Instance.UpgradeArmor);
        }
        else if (!vehicle.Armor.MaxedOut())
        {
            if (vehicle.Bought())
            {
                armorButton.onClick.AddListener(IAPUIHandler.Instance.Open);
            }
            else
            {
                armorButton.onClick.AddListener(CloseUpgradeMenu);
            }
        }

        if (vehicle.Acceleration.CanUpgrade())
        {
            accelerationButton.onClick.AddListener(StoreManager.Instance.UpgradeAcceleration);
        }
        else if (!vehicle.Acceleration.MaxedOut())
        {
            if (vehicle.Bought())
            {
                accelerationButton.onClick.AddListener(IAPUIHandler.Instance.Open);
            }
            else
            {
                accelerationButton.onClick.AddListener(CloseUpgradeMenu);
            }
        }

        if (vehicle.TopSpeed.CanUpgrade())
        {
            topSpeedButton.onClick.AddListener(StoreManager.Instance.UpgradeTopSpeed);
        }
        else if (!vehicle.TopSpeed.MaxedOut())
        {
            if (vehicle.Bought())
            {
                topSpeedButton.onClick.AddListener(IAPUIHandler.Instance.Open);
            }
            else
            {
                topSpeedButton.onClick.AddListener(CloseUpgradeMenu);
            }
        }


        // The back button is shown only for owned vehicles.
        backButton.SetActive(vehicle.Bought());

        UpdateUpgrade(armorStage, armorAmount, vehicle.Armor.CurrentStage, vehicle.Armor.UpgradeStages);
        UpdateUpgrade(accelerationStage, accelerationAmount, vehicle.Acceleration.CurrentStage, vehicle.Acceleration.UpgradeStages);
        UpdateUpgrade(topSpeedStage, topSpeedAmount, vehicle.TopSpeed.CurrentStage, vehicle.TopSpeed.UpgradeStages);

        // Maxed upgrades show Max instead of a cost.
        topSpeedCost.text = vehicle.TopSpeed.MaxedOut() ? Max : vehicle.TopSpeed.GetUpgradeCost().ToCash();
        armorCost.text = vehicle.Armor.MaxedOut() ? Max : vehicle.Armor.GetUpgradeCost().ToCash();
        accelCost.text = vehicle.Acceleration.MaxedOut() ? Max : vehicle.Acceleration.GetUpgradeCost().ToCash();
    }

    public void OpenUpgradeMenu()
    {
        upgradeMenu.SetActive(true);
        // CarSelection eases its pivot to this height rather than jumping.
        CarSelection.Instance.CameraHeight = upgradeHeightOffset;
    }

    public void CloseUpgradeMenu()
    {
        upgradeMenu.SetActive(false);
        CarSelection.Instance.CameraHeight = startingOffset;
    }

    public void Exit()
    {
        StoreManager.Instance.Exit();
        UIManager.Instance.OpenMainMenu();
    }

    void LateUpdate()
    {
        // Updated every frame so purchases show immediately.
        cash.text = SaveData.CurrentSave.Cash.ToCash();
    }

    void UpdateUpgrade(Slider slider, Text text, int current, int max)
    {
        // Sliders run from stage 1 to the stage count, so stage 2 of 5 sits a quarter of the way
        // along.
        slider.minValue = 1;
        text.text = current.ToString();
        slider.maxValue = max;
        slider.value = current;
    }
}
