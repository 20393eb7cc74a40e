// Plain stand-in for the Facebook SDK's result types (Facebook.Unity). The SDK (analytics and
// sign-in) is not rebuilt; an app link result here holds no link, since no link started this run.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult
    {
        string Url { get; }
    }

    internal sealed class AppLinkResult : IAppLinkResult
    {
        public string Error => null;
        public string RawResult => string.Empty;
        public string Url => string.Empty;
    }
}
