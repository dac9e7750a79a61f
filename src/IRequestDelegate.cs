/// <summary>
/// Callbacks for a request's start and end, which SelrirexClient calls.
/// </summary>
public interface IRequestDelegate {

	void RequestDidStart(SelrirexClient client, Request request);

	void RequestDidFinish(SelrirexClient client, Request request, Response response);
}
