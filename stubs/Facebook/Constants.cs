// Plain stand-in for the Facebook SDK example's Constants (Facebook.Unity.Example). The SDK
// (analytics and sign-in) is not rebuilt. IsMobile is the host's side: false on this desktop
// host unless the host says it runs as a phone.
namespace Facebook.Unity.Example
{
    public static class Constants
    {
        public static bool IsMobile { get; set; }
    }
}
