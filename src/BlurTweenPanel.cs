/*
 * Takes the inherited TweenPanel open and close effects, wraps each in a CTweenGroup, appends it
 * to a new CTweenQueue and returns the queue instead of the bare tween.
 */
using CorouTween;
using Isometric;

public class BlurTweenPanel : TweenPanel
{
    protected override CTween OnOpenEffects()
    {
        CTweenQueue queue = CTween.Queue();
        queue.Append(new CTweenGroup(base.OnOpenEffects()));
        return queue;
    }

    protected override CTween OnCloseEffects()
    {
        CTweenQueue queue = CTween.Queue();
        queue.Append(new CTweenGroup(base.OnCloseEffects()));
        return queue;
    }
}
