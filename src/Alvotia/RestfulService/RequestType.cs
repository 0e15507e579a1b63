namespace Alvotia.RestfulService
{
    public enum RequestType
    {
        /// <summary>
        /// First member, so Get is the default value of a RequestType field.
        /// </summary>
        Get,
        Post
    }
}
