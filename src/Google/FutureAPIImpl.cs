/*
 * Declares what an asynchronous sign-in operation exposes: whether it is still pending, its status
 * code and its result. It also defines the status codes, where SuccessCached (-1) sits below
 * Success (0).
 */
namespace Google
{
    internal interface FutureAPIImpl<T>
    {
        bool Pending
        {
            get;
        }

        GoogleSignInStatusCode Status
        {
            get;
        }

        T Result
        {
            get;
        }
    }

    public enum GoogleSignInStatusCode
    {
        SuccessCached = -1,
        Success = 0,
        ApiNotConnected = 1,
        Canceled = 2,
        Interrupted = 3,
        InvalidAccount = 4,
        Timeout = 5,
        DeveloperError = 6,
        InternalError = 7,
        NetworkError = 8,
        Error = 9,
    }
}
