/*
 * Music tracks to choose from; MetaFon is the only one, with value 0.
 */
namespace MatchAudio
{
    public enum MusicType
    {
        MetaFon
    }
}
