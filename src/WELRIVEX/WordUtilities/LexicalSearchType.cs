namespace WELRIVEX.WordUtilities
{
    /// <summary>
    /// Infix finds a query anywhere inside a word; Prefix only at its start.
    /// </summary>
    public enum LexicalSearchType
    {
        Infix,
        Prefix
    }
}
