namespace DRATEREX.Town.Core
{
    public enum AnimalCategory
    {
        /// <summary>
        /// All is 0 and is the default of an unset field; None stays outside the range at -1.
        /// </summary>
        All,
        AnimalAdult,
        HumanAdult,
        Child,
        //For Excluding Hierarchy only. 
        None = -1
    }
}
