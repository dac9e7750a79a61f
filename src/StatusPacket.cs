/// <summary>
/// Request state, request kind and server return codes; Normal implicitly takes 2 after Coroutine,
/// and return codes are sparse.
/// </summary>
public enum RequestStatus
{
    Waiting = 0,
    Requesting = 1,
    Finish = 2
}

public enum RequestType : int
{
    Coroutine = 1,

    Normal,
}

public enum RetCode : int
{
    UnknowError = 0,
    Success = 1,
    Timeout = 2,
    OpenSoon = 3,
    VersionIsLowerAndNeedUpdate = 1000,
    UserNotExists = 1105,
    UserForbidden = 1109,
    BagSizeOverflow = 2010,
    StaminaError = 2033
}
