/*
 * Enumerations for menu entries, missile states and mission failure reasons. Each starts at 0 and
 * counts up in declared order, and MenuItemType's values match Program's menu index constants 0 to
 * 5.
 */
namespace Outpost_Defender
{
    public enum MenuItemType
    {
        StartTutorial = 0,
        StartFreeFlight,
        StartGame,
        PlayMusic,
        SoundEffects,
        LookInversion,
    }

    public enum MissileState
    {
        Dormant = 0,
        Arming,
        Targeting,
        ClearingBarrel,
        Hunting,
        Exploding,
        Expired,
    }

    public enum MissionFailureType
    {
        None,
        AmmunitionDepleted,
        DeathByCollision,
        FuelDepleted,
        DefeatByEnemy,
        OutOfBounds,
    }
}
