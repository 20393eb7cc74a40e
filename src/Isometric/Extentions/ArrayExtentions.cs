using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Isometric.Extentions
{
    public static class ArrayExtentions
    {
        /// <summary>
        /// Проверяет является ли данная коллекция пустой.
        /// </summary>
        public static bool IsNullOrEmpty(this ICollection collection)
        {
            return collection == null || collection.Count == 0;
        }

        /// <summary>
        /// Возвращает элемент по индексу из коллекции. Выполняет ElementAt(), здесь для удобства.
        /// </summary>
        public static bool TryGetElement<T>(this ICollection<T> collection, int index, out T element)
        {
            element = default;
            if (collection == null || collection.Count == 0 || !collection.ValidateIndex(index)) return false;

            element = collection.ElementAt(index);
            return true;
        }
        /// <summary>
        /// Индикатор, может ли извлеч под текущим индексом элемент из массива. 
        /// </summary>
        public static bool ValidateIndex<T>(this ICollection<T> array, int index)
        {
            return array.Count > index && index >= 0;
        }

        /// <summary>
        /// Получить колонки из матрицы
        /// </summary>
        public static T[] GetColumn<T>(this T[,] matrix, int columnNumber)
        {
            return Enumerable.Range(0, matrix.GetLength(0))
                    .Select(x => matrix[x, columnNumber])
                    .ToArray();
        }

        /// <summary>
        /// Получить ряд из матрицы
        /// </summary>
        public static T[] GetRow<T>(this T[,] matrix, int rowNumber)
        {
            return Enumerable.Range(0, matrix.GetLength(1))
                    .Select(x => matrix[rowNumber, x])
                    .ToArray();
        }
    }
}
