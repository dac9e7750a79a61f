/*
 * On success, refreshes the shared message table from the reply's message_table object.
 */
using System.Collections;
using MiniJSON;

/// <summary>
/// The response of message.
/// </summary>
public class MessageResponse : Response {
	public MessageResponse (IDictionary json, MessageRequest request) : base(json , request)
	{
		if(retCode != RetCode.Success){
			return;
		}
		LoginUser loginUser = LoginUser.Instance;
		
		// Update message table.
		loginUser.MessageTable.UpdateWithDictionary((IDictionary)json["message_table"]);
		// Runs after the table update, so MessageNum takes the count of new messages just loaded.
		loginUser.MessageNum = loginUser.MessageTable.NewNum;
	}
}
