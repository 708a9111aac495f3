/*
 * Shared enums for script callbacks, fading, weapons, damage and factions. Each is numbered from
 * zero in declaration order, so an unset field holds the first member. Inserting or reordering
 * members changes the meaning of values Unity has already serialized.
 */
namespace Tordelia.Framework.Types
{
    public enum Tordelia_ScriptCallbackType
    {
        Delegated,
        Init,
        Animated,
        Update
    }

    public enum Tordelia_FaderType
    {
        NONE,   // Should Not Be Used
        OUT,    // Fade to full transparency
        IN,     // Fade back to normal opacity
    }

    public enum Tordelia_WeaponHandlingType
    {
        HandsFree,
        OneHanded,
        TwoHanded
    }

    public enum Tordelia_FiringType
    {
        None,
        SemiAuto,
        Duplex,
        TriBurst,
        FullAuto
    }

    public enum Tordelia_WeaponType
    {
        None,
        Melee,
        Pistol,
        Rifle,
        Shotgun,
        SMG,
        LMG,
        Explosive,
        Special
    }

    public enum Tordelia_DamageType
    {
        None,
        Melee,
        Projectile,
        Explosive,
        Other
    }

    public enum Tordelia_FactionType
    {
        None,
        Player,
        Ally,
        Enemy,
        Boss
    }

}
