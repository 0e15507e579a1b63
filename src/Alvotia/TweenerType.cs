namespace Alvotia
{
    /// <summary>
    /// The tweeners TweenerFactory makes. Linear (the default) has no tweener: Action then runs
    /// the plain ratio.
    /// </summary>
    public enum TweenerType
    {
        Linear,
        Ease,
        EaseSineIn,
        EaseSineOut,
        EaseSineInOut
    }
}
