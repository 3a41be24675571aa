/*
 * Body part kinds numbered 0 to 5, from Arm to Mud.
 */
namespace DRATEREX.Town.Core
{
    public enum AnimalPartType
    {
        Arm, 
        Leg, 
        Body, 
        Head,
        Hair,
        Mud
    }
}
