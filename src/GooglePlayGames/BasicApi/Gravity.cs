namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Represents a Gravity setting for where pop ups should go.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// Indicates a pop-up should go on the top part of the screen.
        /// </summary>
        TOP = 48,

        /// <summary>
        /// Indicates a pop-up should go on the bottom part of the screen.
        /// </summary>
        BOTTOM = 80,

        /// <summary>
        /// Indicates a pop-up should go on the left part of the screen.
        /// </summary>
        LEFT = 3,

        /// <summary>
        /// Indicates a pop-up should go on the right part of the screen.
        /// </summary>
        RIGHT = 5,

        /// <summary>
        /// Indicates a pop-up should go on the center horizontal part of the screen.
        /// </summary>
        CENTER_HORIZONTAL = 1,
    }
}
