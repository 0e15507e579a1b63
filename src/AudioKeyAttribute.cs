/// <summary>
/// Property attribute exposing a fixed, shared list of two string options.
/// </summary>
public class AudioKeyAttribute : UnityEngine.PropertyAttribute
{
    public static readonly string[] m_options = { "ButtonForward", "ButtonBackward" };
}
