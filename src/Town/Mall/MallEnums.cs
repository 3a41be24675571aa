/*
 * Declares the mall's choices for actions, balloons, moles, pets, arcade state, colors, patterns
 * and plush toys; several of them use -1 for none or a trailing Max as a count.
 */
namespace DRATEREX.Town.Mall
{
    public enum ActionTypeEnum
    {
        Walk = 0,
        Idle = 1,
        Max = 2
    }

    public enum BalloonLevelEnum
    {
        Small = 0,
        Big = 1,
        Special = 2
    }

    /// <summary>
    /// Declared in the order Small, Pump, Big, Finish with values 0 to 3, so a comparison like
    /// state &gt;= Big follows that order.
    /// </summary>
    public enum BalloonStateEnum
    {
        Small = 0,
        Pump = 1,
        Big = 2,
        Finish = 3
    }

    public enum BalloonTypeEnum
    {
        Red = 0,
        Yellow = 1,
        Blue = 2,
        Green = 3,
        Orange = 4
    }

    public enum DirectorTypeEnum
    {
        Right = 0,
        Left = 1
    }

    public enum ItemMoleState
    {
        Idle = 0,
        Hiding = 1,
        MovingUp = 2,
        Stay = 3,
        Dizziness = 4,
        MovingDown = 5
    }

    public enum ItemPetBodyPart
    {
        Head = 0,
        Body = 1,
        ExtraHead = 2,
        ExtraBody = 3,
        Mud = 4,
        SleepMud = 5
    }

    public enum ItemPetFaceType
    {
        Normal = 0,
        Sleeping = 1,
        Happy = 2
    }

    /// <summary>
    /// Pets are grouped by tens per kind: birds 1 to 6, cats 11 to 17, dogs 21 to 30, hamsters 31
    /// to 35, lizards 41 to 44, then single pets and a run from 101 to 110.
    /// </summary>
    public enum ItemPetType
    {
        Bird01 = 1,
        Bird02 = 2,
        Bird03 = 3,
        Bird04 = 4,
        Bird05 = 5,
        Bird06 = 6,
        Cat01 = 11,
        Cat02 = 12,
        Cat03 = 13,
        Cat04 = 14,
        Cat05 = 15,
        Cat06 = 16,
        Cat07 = 17,
        Dog01 = 21,
        Dog02 = 22,
        Dog03 = 23,
        Dog04 = 24,
        Dog05 = 26,
        Dog06 = 27,
        Dog07 = 28,
        Dog08 = 29,
        Dog09 = 30,
        /// <summary>
        /// Dog10 is 25, below Dog05 at 26, and Dog09 is 30, so value / 10 gives 3 for Dog09 just as
        /// for Hamster01 at 31; the tens digit alone does not identify the kind.
        /// </summary>
        Dog10 = 25,
        Hamster01 = 31,
        Hamster02 = 32,
        Hamster03 = 33,
        Hamster04 = 34,
        Hamster05 = 35,
        Lizard01 = 41,
        Lizard02 = 42,
        Lizard03 = 43,
        Lizard04 = 44,
        Chicken01 = 51,
        Toto = 61,
        Unicorn = 71,
        Dragon = 72,
        Ant = 101,
        Beetle = 102,
        Crab = 103,
        Frog = 104,
        Manatee = 105,
        Shrimp = 106,
        Snake = 107,
        Spider = 108,
        Walrus = 109,
        Pig = 110
    }

    public enum MallArcadeMachineState
    {
        Idle = 0,
        Running = 1,
        WaitingForRest = 2
    }

    /// <summary>
    /// Only None at -1 is declared, so any other value is an undeclared number.
    /// </summary>
    public enum MovieType
    {
        None = -1
    }

    public enum PetColor
    {
        Red = 0,
        Blue = 1,
        Green = 2,
        Orange = 3,
        Pink = 4,
        Purple = 5,
        /// <summary>
        /// None is -1, so the real colors keep 0 to 5; an unset field is Red, not None.
        /// </summary>
        None = -1
    }

    public enum PetEggStateEnum
    {
        Open = 0,
        Close = 1
    }

    public enum PetEggTypeEnum
    {
        Egg01 = 0,
        Egg02 = 1,
        Egg03 = 2
    }

    public enum PetPattern
    {
        Dot = 0,
        Strip = 1,
        Star = 2,
        None = -1
    }

    public enum PlucheToyType
    {
        Chicken = 0,
        Frog = 1,
        Pinguin = 2,
        Elephant = 3,
        Hippo = 4,
        Pig = 5,
        Fox = 6,
        Bee = 7,
        Bear = 8,
        Cuddlefish = 9
    }
}
