/*
 * A tween that completes on its first step, firing only its callbacks.
 */
namespace CorouTween
{
	public class CTweenEmpty : CTween
	{
        public override float Duration() => 0;
        protected override bool Validate()
		{
			return false;
		}
	}
}
