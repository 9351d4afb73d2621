namespace Google
{
    // The interface implement the GoogleSignInImpl type
    internal interface ISignInImpl
    {
        /// <summary>
        /// Each sign-in call returns a Future that completes with the user or with a status code.
        /// </summary>
        Future<GoogleSignInUser> SignIn();

        Future<GoogleSignInUser> SignInSilently();

        void EnableDebugLogging(bool flag);

        void SignOut();

        void Disconnect();
    }
}
