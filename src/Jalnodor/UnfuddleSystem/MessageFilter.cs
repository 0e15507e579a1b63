namespace Jalnodor.UnfuddleSystem
{
    /// <summary>
    /// Kind of a logged message; the console filters and colours by it. NONE filters nothing.
    /// </summary>
    public enum MessageFilter
    {
        NONE,
        LOG,
        ERROR,
        WARNING,
        SUCCESS,
        SPECIAL
    }
}
