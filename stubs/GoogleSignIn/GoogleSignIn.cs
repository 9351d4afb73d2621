// A plain stand-in for the two types of Google's sign-in plugin for Unity that src/Google uses and
// the plugin's missing sources held. Nothing calls a member of them, so they have none.
namespace Google
{
    public class Future<T>
    {
    }

    public class GoogleSignInUser
    {
    }
}
