namespace CorouTween
{
    public enum CTweenLoop
    {
        None,
        Clamp,
        PingPong
    }
}
