namespace DRATEREX.Town.Core
{
    /// <summary>
    /// The actions that control appearance of the crosspromotion
    /// </summary>
    public enum CrosspromotionAction
    {
        /// <summary>
        /// Show the crosspromotion. (this looks like animating in)
        /// </summary>
        Show, 

        /// <summary>
        /// Hides the crosspromotion. (this looks like animating out)
        /// </summary>
        Hide,

        /// <summary>
        /// Placeholder for better abstraction.
        /// Shows the crosspromotion UI element immediately. (should be used when the game scene is loading)
        /// </summary>
        AnimateIn,

        /// <summary>
        /// Placeholder for better abstraction. 
        /// Hides the crosspromotion UI element immediately. (should be used when the game scene is unloading)
        /// </summary>
        AnimatedOut, 

        /// <summary>
        /// No action should be taken. 
        /// </summary>
        None = -1
    }
}
