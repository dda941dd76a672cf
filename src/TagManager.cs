/*
 * Tag name constants, and a check that uses them.
 */
using UnityEngine;
public static class TagManager
{
    public const string DamageAbleTag = "Damage Able";
    public const string PlayerColliderTag = "PlayerState";
    public const string AIVehicleTag = "AIVehicle";
    public const string ObstacleTag = "Obstacle";
    public const string IconTag = "Icon";
    public const string WaterTag = "Water";
    public const string IgnoreDestroyTag = "IgnoreDestroy";

    public static bool CanDamage(this Component t)
    {
        // True for components tagged as AI vehicle, player state or damage able; any other tag,
        // obstacle included, is not damageable.
        return t.CompareTag(AIVehicleTag) || t.CompareTag(PlayerColliderTag) || t.CompareTag(DamageAbleTag);
    }
}
