/// <summary>
/// The numeric values are the action codes; do not reorder them.
/// </summary>
public enum FriendActionType
{
	Request = 1, //请求为好友
	
	Accept = 2, //接受为好友
	
	Decline = 3, //拒绝为好友
	
	Remove = 4, //删除好友
	
	Fav = 5, //收藏
	
	CancelFav = 6 //取消收藏
}
