/*
 * Fixed body, endpoint and type of one request, read by Request.Do and by its signature step.
 */
namespace Alvotia.RestfulService
{
	public class RequestData {
		public readonly string Body;
		public readonly string Endpoint;
		public readonly RequestType Type;

		public RequestData(string body, string endpoint, RequestType type)
	    {
			Body = body;
			Endpoint = endpoint;
			Type = type;
	    }
	}
}
