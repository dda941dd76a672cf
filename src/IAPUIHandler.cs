/// <summary>
/// The in-app purchase panel, opened when the player lacks the cash. It only shows the panel: the
/// game calls no billing.
/// </summary>
public class IAPUIHandler : MenuBase
{
    public static IAPUIHandler Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Open()
    {
        Enable();
    }
}
