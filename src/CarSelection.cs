/*
 * Shows every purchasable vehicle as a row of inert models and lets a swipe move an empty pivot
 * transform along that row, which the player's first camera object follows while this component
 * runs. Start spawns the models and puts the pivot straight onto the last used vehicle. Update
 * picks the model within half a spacing of the pivot, reports it to StoreManager, and moves the
 * pivot by finger drag, by a decaying slide after release, or by a snap onto the selected model.
 * The slide and snap flags, currentSpeed, movement and targetPosition are shared by these phases,
 * and a new touch resets them.
 */
using UnityEngine;

public class CarSelection : MonoBehaviour
{
    public static CarSelection Instance;
    public int SelectedCarIndex { get; private set; }

    [Header("Camera")]
    [SerializeField] private Transform mainCamera = null;
    [SerializeField] private float startingCameraZDist = -10;

    [Header("Visuals")]
    [SerializeField] private float carPositionSpacing = 0;
    [SerializeField] private float selectedCarCloseOffset = 2;
    [SerializeField] private float movementSpeed = 4;
    [SerializeField] private Vector3 startRotationOffset = new Vector3(0, 90, 0);
    [SerializeField] private float drag = 6;
    [SerializeField] private float fastMovementSpeed = 10;
    /// <summary>
    /// StoreUIManager changes this when the upgrade menu opens or closes, and the pivot eases to
    /// the new height.
    /// </summary>
    public float CameraHeight = 0.3f;

    [Header("Background")]
    public Renderer Background;
    [SerializeField] private Color firstColor = Color.white;
    [SerializeField] private Color endColor = Color.white;

    /// <summary>
    /// Index i holds the model for PurchaseableVehicles[i], placed at x = i * carPositionSpacing.
    /// </summary>
    private Transform[] carModels;

    private float touchDeltaTime = 0;
    private float currentSpeed = 0;
    /// <summary>
    /// Fling velocity from the last moved touch, divided by screen width; its x becomes
    /// currentSpeed on release.
    /// </summary>
    private Vector2 movement = Vector2.zero;

    private Vector3 targetPosition = Vector3.zero;

    [SerializeField] private float dragSensitivity = 30;
    [SerializeField] private float movementSensitivity = 0.75f;

    private bool slide = false;
    private bool snap = true;

    private float currentColor = 0;
    private float cameraHeight = 0;


    private void Awake()
    {
        Instance = this;
        CreateCamera();
    }

    private void Start()
    {
        targetPosition = Vector3.zero;

        int amount = GameManager.Instance.PurchaseableVehicles.Count;

        carModels = new Transform[amount];

        for (int i = 0; i < carModels.Length; i++)
        {
            carModels[i] = Instantiate(GameManager.Instance.PurchaseableVehicles[i].Icon.transform, Vector3.zero, Quaternion.Euler(startRotationOffset));

            Transform tr = carModels[i];
            tr.SetParent(transform);

            Vector3 offset = new Vector3(i * carPositionSpacing, 0, 0);

            // Every script on the clone and its children is switched off, and CarTurner is added
            // afterwards so it is the only script left running.
            var monos = tr.GetComponentsInChildren<MonoBehaviour>();

            foreach (var mono in monos)
            {
                mono.enabled = false;
            }

            tr.transform.localPosition = offset;

            tr.gameObject.AddComponent(typeof(CarTurner));
        }

        // Starts on the last used vehicle, then sets the pivot with no easing; for example, index
        // 2 with spacing 3 gives x = 6.
        UpdateSelectedCar(GameManager.Instance.GetLastUsedVehicleIndex());

        targetPosition.x = SelectedCarIndex * carPositionSpacing;
        targetPosition.y = CameraHeight;
        targetPosition.z = mainCamera.localPosition.z;

        mainCamera.localPosition = targetPosition;
    }

    private void OnEnable()
    {
        // Without a CameraFollower it logs an error and leaves the store at once.
        if (CameraFollower.Instance == null)
        {
            Debug.LogError("Instance null!");
            StoreUIManager.Instance.Exit();
            return;
        }

        if (mainCamera == null)
        {
            CreateCamera();
        }
    }

    private void CreateCamera()
    {
        mainCamera = new GameObject().transform;
        mainCamera.SetParent(transform);

        mainCamera.localPosition = new Vector3(0, CameraHeight, startingCameraZDist);
    }

    private void OnDisable()
    {
        // Gives the first camera object back its own transform as target, so it stops following
        // the pivot.
        GameManager.CurrentPlayerObject.cameraObjects[0].Target = GameManager.CurrentPlayerObject.cameraObjects[0].transform;
    }

    private void Update()
    {
        GameManager.CurrentPlayerObject.cameraObjects[0].Target = mainCamera;

        currentColor = Mathf.Lerp(currentColor, (float)SelectedCarIndex / Mathf.Max(1, carModels.Length - 1), Time.deltaTime * movementSpeed);
        cameraHeight = Mathf.Lerp(cameraHeight, CameraHeight, Time.deltaTime * movementSpeed);

        // With five cars, index 2 gives 2 / 4 = 0.5 along the colour range; with one car the
        // divisor clamps to 1, so there is no division by zero.
        Background.material.color = Color.Lerp(firstColor, endColor, (float)SelectedCarIndex / Mathf.Max(1, carModels.Length - 1));

        for (int i = 0; i < carModels.Length; i++)
        {
            // A model counts as centred when it is closer than half a spacing to the pivot (1.5
            // for spacing 3), so at most one qualifies; a spacing of 0 lets none qualify.
            if (Mathf.Abs(carModels[i].transform.localPosition.x - mainCamera.localPosition.x) < (carPositionSpacing / 2))
            {
                carModels[i].localPosition = Vector3.Lerp(carModels[i].localPosition, new Vector3(carModels[i].localPosition.x, 0, -selectedCarCloseOffset), Time.deltaTime * movementSpeed);

                // The guard stops StoreManager from being called every frame for the same car.
                if (i != SelectedCarIndex)
                {
                    UpdateSelectedCar(i);
                }
            }
            else
            {
                carModels[i].localPosition = new Vector3(carModels[i].localPosition.x, 0, 0);
            }
        }

        if (slide)
        {
            targetPosition.x = mainCamera.localPosition.x - currentSpeed * movementSpeed;

            targetPosition.y = Mathf.Lerp(mainCamera.localPosition.y, cameraHeight, Time.deltaTime * movementSpeed);
            targetPosition.z = mainCamera.localPosition.z;

            mainCamera.localPosition = targetPosition;

            if (Mathf.Abs(currentSpeed) > 0)
            {
                // Exponential decay: with drag 6 at 60 fps, each frame keeps about 90 percent of
                // the speed.
                currentSpeed -= currentSpeed * Time.deltaTime * drag;
            }

            // Below 0.001 the glide counts as finished, and snapping settles the pivot on the
            // selected car.
            if (Mathf.Abs(currentSpeed) < 0.001f)
            {
                currentSpeed = 0;
                snap = true;
            }
        }

        if (snap)
        {
            // Height eases at fastMovementSpeed, so it settles sooner than x.
            targetPosition.x = Mathf.Lerp(mainCamera.localPosition.x, SelectedCarIndex * carPositionSpacing, Time.deltaTime * movementSpeed);

            targetPosition.y = Mathf.Lerp(mainCamera.localPosition.y, cameraHeight, Time.deltaTime * fastMovementSpeed);
            targetPosition.z = mainCamera.localPosition.z;

            mainCamera.localPosition = targetPosition;
        }

        if (Input.touchCount != 0)
        {
            Touch touch = Input.GetTouch(0);

            if (touch.phase == TouchPhase.Began)
            {
                slide = false;
                currentSpeed = 0;
                movement = Vector2.zero;
                snap = false;
            }

            if (touch.phase == TouchPhase.Moved)
            {
                touchDeltaTime = touch.deltaTime;

                // A zero, NaN or infinite touch interval falls back to 1, which keeps the fling
                // velocity finite.
                if (touchDeltaTime == 0 || float.IsNaN(touchDeltaTime) || float.IsInfinity(touchDeltaTime))
                {
                    touchDeltaTime = 1;
                }

                Vector2 delta = touch.deltaPosition * Time.deltaTime;

                // For example, a delta of 20 with sensitivity 0.75 and interval 1 on a 1000 px
                // wide screen gives 0.015.
                movement = (delta * movementSensitivity * touchDeltaTime) / Screen.width;

                // Mostly horizontal drags ignore vertical motion; mostly vertical drags move the
                // height at one fifth strength.
                if (Mathf.Abs(delta.y) <= Mathf.Abs(delta.x))
                {
                    delta.y = 0;
                }
                else
                {
                    delta.y = delta.y / 5;
                }

                // The pivot moves against the finger, so the row appears to follow the drag.
                targetPosition.x = mainCamera.localPosition.x - delta.x * dragSensitivity;
                targetPosition.y = mainCamera.localPosition.y - delta.y * dragSensitivity;

                targetPosition.z = mainCamera.localPosition.z;

                mainCamera.localPosition = targetPosition;
            }

            if (touch.phase == TouchPhase.Ended)
            {
                slide = true;
                currentSpeed = movement.x;
            }
        }
    }

    /// <summary>
    /// Every call in this class leaves updatePrefs false, so browsing never records a last used
    /// car.
    /// </summary>
    private void UpdateSelectedCar(int newIndex, bool updatePrefs = false)
    {
        SelectedCarIndex = newIndex;
        StoreManager.Instance.SelectVehicle(GameManager.Instance.PurchaseableVehicles[newIndex].ID, updatePrefs);
    }
}
