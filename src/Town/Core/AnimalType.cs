/*
 * Animal identifiers grouped in numeric ranges: adults 1–10, children 41–45, humans 61–70, human
 * children 81–85 and monsters 101–113.
 */
namespace DRATEREX.Town.Core
{
    public enum AnimalType
    {
        ZenleTix = 1,
        Cow,
        Elephant,
        Hippo,
        Cat,
        Pig,
        Bear,
        Raccoon,
        Monkey,
        Sheep,

        /// <summary>
        /// Each offset places a child in a consecutive run: Cow 2+39=41, Hippo 4+38=42, Raccoon
        /// 8+35=43, Cat 5+39=44 and Pig 6+39=45, so reordering the adult members changes these
        /// values.
        /// </summary>
        ChildCow = Cow + 39,
        ChildHippo = Hippo + 38,
        ChildRaccoon = Raccoon + 35,
        ChildCat = Cat + 39,
        ChildPig = Pig + 39,

        /// <summary>
        /// Each later entry adds an offset to the first one, so Human10 is 61+9=70.
        /// </summary>
        Human01 = 61,
        Human02 = Human01 + 1,
        Human03 = Human01 + 2,
        Human04 = Human01 + 3,
        Human05 = Human01 + 4,
        Human06 = Human01 + 5,
        Human07 = Human01 + 6,
        Human08 = Human01 + 7,
        Human09 = Human01 + 8,
        Human10 = Human01 + 9,

        HumanChild01 = 81,
        HumanChild02 = HumanChild01 + 1,
        HumanChild03 = HumanChild01 + 2,
        HumanChild04 = HumanChild01 + 3,
        HumanChild05 = HumanChild01 + 4,
        
        Monster01 = 101,
        Monster02 = Monster01 + 1,
        Monster03 = Monster01 + 2,
        Monster04 = Monster01 + 3,
        Monster05 = Monster01 + 4,
        Monster06 = Monster01 + 5,
        Monster07 = Monster01 + 6,
        Monster08 = Monster01 + 7,
        Monster09 = Monster01 + 8,
        Monster10 = Monster01 + 9,
        Monster11 = Monster01 + 10,
        Monster12 = Monster01 + 11,
        Monster13 = Monster01 + 12,
    }
}
