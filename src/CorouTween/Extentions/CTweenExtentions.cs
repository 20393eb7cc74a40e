/*
 * Extension methods that turn common Unity properties into tweens through CTween.Do, which takes a
 * start-value getter, a setter, an end value and a duration. The properties covered are transform
 * scale, rotation and position, UI anchored position, image and sprite color, canvas alpha, image
 * fill, and renderer material color. Overloads that take only a target value pass a getter that
 * reads the live property, while from/to overloads capture a fixed start value in the closure.
 * Some overloads also change the target as soon as they are called, such as DOFill setting the
 * image's fill mode.
 */
using UnityEngine;
using UnityEngine.UI;
using static CorouTween.CTween;
namespace CorouTween.Extentions{
    public static class CTweenExtentions{
        //DOTween
        public static CTween<Vector3> DoScale(this Transform t, float value, float duration){
            Vector3 vec = Vector3.one * value;
            return Do(() => t.localScale, (val) => t.localScale = val, vec, duration);
        }
        /// <summary>
        /// Behaves the same as DOScale(float, float, float): both endpoints are uniform vectors
        /// built from the floats.
        /// </summary>
        public static CTween<Vector3> DoScale(this Transform t, float from, float to, float duration){
            Vector3 start_value = Vector3.one * from;
            Vector3 vec = Vector3.one * to;
            return Do(() => start_value, (val) => t.localScale = val, vec, duration);
        }
        public static CTween<Vector3> DOScale(this Transform t, Vector3 value, float duration){
            return Do(() => t.localScale, (val) => t.localScale = val, value, duration);
        }
        public static CTween<Vector3> DOScale(this Transform t, float from, float to, float duration){
            Vector3 start_value = Vector3.one * from;
            Vector3 vec = Vector3.one * to;
            return Do(() => start_value, (val) => t.localScale = val, vec, duration);
        }
        public static CTween<Vector3> DOScale(this Transform t, Vector3 from, Vector3 to, float duration){
            return Do(() => from, (val) => t.localScale = val, to, duration);
        }

        public static CTween<Vector3> DORotate(this Transform t, Vector3 value, float duration){
            return Do(() => t.eulerAngles, (val) => t.eulerAngles = val, value, duration);
        }
        public static CTween<Vector3> DORotate(this Transform t, Vector3 from, Vector3 to, float duration){
            return Do(() => from, (val) => t.eulerAngles = val, to, duration);
        }

        /// <summary>
        /// The start z is read once, here, rather than when the tween runs. Each step re-reads the
        /// current euler angles and replaces only z, so any x and y set by other code are kept.
        /// </summary>
        public static CTween<float> DORotateZ(this Transform t, float value, float duration){
            Vector3 tween_vec = t.eulerAngles;
            float start_value = t.eulerAngles.z;
            return Do(() => start_value, (val) => {
                tween_vec = t.eulerAngles;
                tween_vec.z = val;
                t.eulerAngles = tween_vec;
            }, value, duration);
        }
        public static CTween<float> DORotateZ(this Transform t, float from, float to, float duration){
            Vector3 tween_vec = t.eulerAngles;
            return Do(() => from, (val) => {
                tween_vec = t.eulerAngles;
                tween_vec.z = val;
                t.eulerAngles = tween_vec;
            }, to, duration);
        }

        public static CTween<Vector3> DOMove(this Transform t, Vector3 value, float duration){
            return Do(() => t.position, (val) => t.position = val, value, duration);
        }
        public static CTween<Vector3> DOMove(this Transform t, Vector3 from, Vector3 to, float duration){
            return Do(() => from, (val) => t.position = val, to, duration);
        }
        public static CTween<Vector3> DOLocalMove(this Transform t, Vector3 value, float duration){
            return Do(() => t.localPosition, (val) => t.localPosition = val, value, duration);
        }
        /// <summary>
        /// A Vector2 assigned to localPosition converts with z set to 0, so this also flattens the
        /// local z.
        /// </summary>
        public static CTween<Vector2> DOLocalMove(this Transform t, Vector2 from, Vector2 to, float duration){
            return Do(() => from, (val) => t.localPosition = val, to, duration);
        }
        public static CTween<Vector2> DOAnchoredMove(this RectTransform t, Vector2 value, float duration){
            return Do(() => t.anchoredPosition, (val) => t.anchoredPosition = val, value, duration);
        }
        /// <summary>
        /// Assigning a Vector3 to anchoredPosition drops z, so only x and y move.
        /// </summary>
        public static CTween<Vector3> DOAnchoredMove(this RectTransform t, Vector3 from, Vector3 to, float duration){
            return Do(() => from, (val) => t.anchoredPosition = val, to, duration);
        }

        public static CTween<Color> DOColor(this Image image, Color value, float duration){
            return Do(() => image.color, (val) => image.color = val, value, duration);
        }
        public static CTween<Color> DOColor(this Image image, Color from, Color to, float duration){
            return Do(() => from, (val) => image.color = val, to, duration);
        }
        public static CTween<Color> DOColor(this SpriteRenderer render, Color value, float duration){
            return Do(() => render.color, (val) => render.color = val, value, duration);
        }
        public static CTween<Color> DOColor(this SpriteRenderer render, Color from, Color to, float duration){
            return Do(() => from, (val) => render.color = val, to, duration);
        }

        /// <summary>
        /// The end color takes its RGB from the image's color at call time, with only alpha
        /// replaced; the start is read live by the getter.
        /// </summary>
        public static CTween<Color> DOFade(this Image image, float value, float duration){
            var end_color = image.color;
            end_color.a = value;
            return Do(() => image.color, (val) => image.color = val, end_color, duration);
        }

        /// <summary>
        /// Both endpoints copy the call-time RGB, so a fade from 0 to 1 takes the current color
        /// from transparent to opaque.
        /// </summary>
        public static CTween<Color> DOFade(this Image image, float from, float to, float duration){
            var start_color = image.color;
            start_color.a = from;
            var end_color = image.color;
            end_color.a = to;
            return Do(() => start_color, (val) => image.color = val, end_color, duration);
        }


        public static CTween<float> DOFade(this CanvasGroup cg, float value, float duration){
            return Do(() => cg.alpha, (val) => cg.alpha = val, value, duration);
        }

        public static CTween<float> DOFade(this CanvasGroup cg, float from, float to, float duration){
            return Do(() => from, (val) => cg.alpha = val, to, duration);
        }
        /// <summary>
        /// A null or destroyed image yields null instead of a tween, so callers that chain onto the
        /// result must check it. The fill type, method and origin are set immediately on the call,
        /// before the tween plays.
        /// </summary>
        public static CTween<float> DOFill(this Image image, System.Func<float> from, float to, float duration, Image.FillMethod fill_method, int fill_origin = 0){
            if (!image){
                return null;
            }
            image.type       = Image.Type.Filled;
            image.fillMethod = fill_method;
            image.fillOrigin = fill_origin;
            return Do(from, (val) => image.fillAmount=val, to, duration);
        }
        /// <summary>
        /// The start is captured as a constant, whereas the value-only overloads below pass a
        /// getter that reads fillAmount.
        /// </summary>
        public static CTween<float> DOFill(this Image image, float from, float to, float duration, Image.FillMethod fill_method, int fill_origin = 0){
            return image.DOFill(()=>from, to, duration, fill_method, fill_origin);
        }
        public static CTween<float> DOFill(this Image image, float value, float duration, Image.FillMethod fill_method, int fill_origin = 0){
            return image.DOFill(() => image.fillAmount, value, duration, fill_method, fill_origin);
        }
        /// <summary>
        /// The origin enum is cast to the int that Image.fillOrigin expects.
        /// </summary>
        public static CTween<float> DOFillVertical(this Image image, float from, float to, float duration, Image.OriginVertical fill_origin = Image.OriginVertical.Bottom){
            return image.DOFill(from, to, duration, Image.FillMethod.Vertical, (int)fill_origin);
        }
        public static CTween<float> DOFillVertical(this Image image, float value, float duration, Image.OriginVertical fill_origin = Image.OriginVertical.Bottom){
            return image.DOFill(() => image.fillAmount, value, duration, Image.FillMethod.Vertical, (int)fill_origin);
        }

        public static CTween<float> DOFillHorizontal(this Image image, float from, float to, float duration, Image.OriginHorizontal fill_origin = Image.OriginHorizontal.Left){
            return image.DOFill(from, to, duration, Image.FillMethod.Horizontal, (int)fill_origin);
        }
        public static CTween<float> DOFillHorizontal(this Image image, float value, float duration, Image.OriginHorizontal fill_origin = Image.OriginHorizontal.Left){
            return image.DOFill(() => image.fillAmount, value, duration, Image.FillMethod.Horizontal, (int)fill_origin);
        }

        /// <summary>
        /// Despite the name, this tweens the color's alpha, not fillAmount, exactly like
        /// DOFade(Image, float, float, float).
        /// </summary>
        public static CTween<Color> DOFill(this Image image, float from, float to, float duration){
            var start_color = image.color;
            start_color.a = from;
            var end_color = image.color;
            end_color.a = to;
            return Do(() => start_color, (val) => image.color = val, end_color, duration);
        }
        /// <summary>
        /// Works through a MaterialPropertyBlock, so the renderer's shared material is not
        /// modified. The renderer's current block is copied, and if it has no overrides the key is
        /// seeded from the shared material's color, so GetColor returns the material's color. Every
        /// step reuses the same block instance: the setter writes the new color and pushes the
        /// whole block back.
        /// </summary>
        public static CTween<Color> DOFade(this Renderer rend, float value, float duration, string key = "_Color"){
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            rend.GetPropertyBlock(block);
            if (block.isEmpty) block.SetColor(key, rend.sharedMaterial.GetColor(key));
            var end_color = block.GetColor(key);
            end_color.a = value;
            return Do(() => block.GetColor(key), (val) => { 
                block.SetColor(key, val);
                rend.SetPropertyBlock(block);
            }, end_color, duration);
        }

        /// <summary>
        /// The RGB comes from the block or shared material, as in the single-value overload, with
        /// alpha set to from for the start and to for the end.
        /// </summary>
        public static CTween<Color> DOFade(this Renderer rend, float from, float to, float duration, string key = "_Color"){
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            rend.GetPropertyBlock(block);
            if (block.isEmpty) block.SetColor(key, rend.sharedMaterial.GetColor(key));
            var start_color = block.GetColor(key);
            start_color.a = from;
            var end_color = start_color;
            end_color.a = to;
            return Do(() => start_color, (val) => {
                block.SetColor(key, val);
                rend.SetPropertyBlock(block);
            }, end_color, duration);
        }
    }
}
