namespace Alvotia
{
    /// <summary>
    /// Converts an inventory tag between its int value and the string written in saves and configs.
    /// </summary>
    public interface ITagConverter
    {
        string TagToString(int tag);
        int StringToTag(string tag);
    }
}
