namespace Alvotia.Audio
{
    /// <summary>
    /// Key of a clip in the AudioClipCatalog. The game's clip ids are set on its assets, not
    /// named in code.
    /// </summary>
    public enum ClipID
    {
        Undefined
    }
}
