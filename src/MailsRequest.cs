using MiniJSON;

/// <summary>
/// The request of mails.
/// </summary>
public class MailsRequest : Request {
	/// <summary>
	/// Sets only the route; no factory or response type is declared here.
	/// </summary>
	public MailsRequest(){
		this.uri = "/mail/mails";
	}
}
