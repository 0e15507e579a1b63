namespace Alvotia.DataManagement
{
    /// <summary>
    /// Turns T into JSON and back; Root is the key the data sits under in the document.
    /// </summary>
    public interface IJsonSerializer<T>
    {
        string Root { get; set; }
        string Serialize(T data);
        T Deserialize(string json);
    }
}
