/// <summary>
/// HTTP verb for a request, either GET or POST.
/// </summary>
public enum HttpMethod
{
	Get = 0,
	
	Post = 1
}
