/*
 * Gives an Image's sprite scale as rect size over sprite texture size, times lossy scale and the
 * root canvas scaler's reference pixels per unit, so it needs a Canvas ancestor whose root has a
 * CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GlobalExtentions
{
	public static class UIStaffs
	{
		public static Vector2 GetSpriteScale(this Image image)
		{
			float scalar =
				image.GetComponentInParent<Canvas>().rootCanvas.GetComponent<CanvasScaler>().referencePixelsPerUnit;

		    float x = (image.rectTransform.rect.width / image.sprite.textureRect.width);
		    float y =  (image.rectTransform.rect.height / image.sprite.textureRect.height);
			
		    x *= image.rectTransform.lossyScale.x * scalar;
			y *= image.rectTransform.lossyScale.y * scalar;
			
			return new Vector2(x, y);
		}
	}
}
