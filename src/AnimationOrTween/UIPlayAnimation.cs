namespace AnimationOrTween
{
    /// <summary>
    /// Sign gives the play direction: -1 backward, 1 forward, 0 alternates.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Play the animation backward.
        /// </summary>
        Reverse = -1,

        /// <summary>
        /// Play the animation back and forth.
        /// </summary>
        Toggle = 0,

        /// <summary>
        /// Play the animation forward.
        /// </summary>
        Forward = 1,
    }

    /// <summary>
    /// What to do if the target game object is disabled.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Do not do anything if the target game object is disabled.
        /// </summary>
        DoNothing,

        /// <summary>
        /// Activate the target game object, then play the animation.
        /// </summary>
        EnableThenPlay,
    }

    /// <summary>
    /// What to do after the animation finishes playing if the direction is set to 'Reverse'.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Keep the target game object active after the animation finishes playing.
        /// </summary>
        DoNotDisable = 0,

        /// <summary>
        /// Disable the target game object after the animation finishes playing.
        /// </summary>
        DisableAfterReverse = -1,

        /// <summary>
        /// Disable the target game object after the animation finishes playing in either direction.
        /// </summary>
        DisableAfterForward = 1,
    }
}
