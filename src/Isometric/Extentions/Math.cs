using UnityEngine;

namespace Isometric.Extentions
{
    public static class Math 
    {
        #region Conversation 
        public static int RoundToInt(this float val)
        {
            return Mathf.RoundToInt(val);
        }

        #endregion
        #region Mathf 
        /// <summary>
        /// Функция возвращает положительное значение переданого числа.
        /// </summary>
        /// <param name="val">Переданый параметр.</param>
        /// <returns>Число, являющееся абсолютным значением переданого числа.</returns>
        public static int Abs(this int val)
        {
            return Mathf.Abs(val);
        }

        /// <summary>
        /// Функция возвращает положительное значение переданого числа.
        /// </summary>
        /// <param name="val">Переданый параметр.</param>
        /// <returns>Число, являющееся абсолютным значением переданого числа.</returns>
        public static float Abs(this float val)
        {
            return Mathf.Abs(val);
        }
        /// <summary>
        /// Функция возвращает знак переданого числа заменяя выражение с тернарным оператором.
        /// </summary>
        /// <param name="val">Переданное чило.</param>
        /// <returns>Возращает знак переданого числа.</returns>
        public static float Sign(this float val)
        {
            return Mathf.Sign(val);
        }
        /// <summary>
        /// Функция смены знака переданного числа.
        /// </summary>
        public static float RandomSign(this float val)
        {
            return val * (Random.value > 0.5f ? 1f : -1f);
        }

        public static bool IsNear (this float val0, float val1)
        {
            return (Mathf.Approximately(val0, val1));
        }

        public static bool NearTo(this float val0, float val1)
        {
            return (Mathf.Approximately(val0, val1));
        }

        public static float ToAngle(this float angle)
        {
            return angle % 360 + (angle < 0 ? 360 : 0);
        }

        public static Vector2 AbsX(this Vector2 value) => new Vector2(Abs(value.x), value.y);
        public static Vector2 AbsY(this Vector2 value) => new Vector2(value.x, Abs(value.y));

        public static Vector3 AbsX(this Vector3 value) => new Vector3(Abs(value.x), value.y, value.z);
        public static Vector3 AbsY(this Vector3 value) => new Vector3(value.x, Abs(value.y), value.z);
        public static Vector3 AbsZ(this Vector3 value) => new Vector3(value.x, value.y, Abs(value.z));

        #endregion
    }
}
