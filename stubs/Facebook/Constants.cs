// Plain stand-in for the Facebook SDK example's Constants (Facebook.Unity.Example). The SDK
// (analytics and sign-in) is not rebuilt; the player here runs on a desktop, not a phone.
namespace Facebook.Unity.Example
{
    public static class Constants
    {
        public static bool IsMobile => false;
    }
}
