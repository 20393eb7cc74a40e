/*
 * Extension helpers that transpose two-dimensional arrays and convert between them and flat arrays
 * or lists. Flattening walks the first index in the outer loop. ToMatrix fills row by row and
 * leaves any cell past the source length at its default value.
 */
using System.Collections.Generic;


public static class Matrix
{
    #region Methods
    public static T[,] TransposeMatrix<T>(this T[,] matrix)
    {
        // Example: a [2,3] input gives a [3,2] result where result[i,j] = matrix[j,i].
        int w = matrix.GetLength(0);
        int h = matrix.GetLength(1);

        T[,] result = new T[h, w];

        for (int i = 0; i < h; i++)
        {
            for (int j = 0; j < w; j++)
            {
                result[i, j] = matrix[j, i];
            }
        }

        return result;
    }

    public static T[,] ToMatrix<T>(this T[] array, int height, int width)
    {
        T[,] result = new T[height, width];

        for (int i = 0; i < height; i++)
            for (int j = 0; j < width; j++)
            {
                // Example: 5 items into height 2 and width 3 fill cells up to [1,1] and leave
                // [1,2] at default. Items beyond height*width are ignored.
                if (i * width + j < array.Length)
                    result[i, j] = array[i * width + j];
            }

        return result;
    }

    public static T[] ToArray<T>(this T[,] matrix)
    {

        int w = matrix.GetLength(0); // width
        int h = matrix.GetLength(1); // height

        T[] result = new T[h * w];

        // Index i*h+j places each block of h elements one after another: [0,0], [0,1], ..., then
        // [1,0].
        for (int i = 0; i < w; ++i)
            for (int j = 0; j < h; ++j)
                result[i * h + j] = matrix[i, j];

        return result;
    }

    /// <summary>
    /// Same ordering as ToArray, but the selector receives the second index as x and the first as
    /// y.
    /// </summary>
    public static TResult[] ToArray<T, TResult>(this T[,] matrix, MatrixSelector<T, TResult> selector)
    {
        int w = matrix.GetLength(0); // width
        int h = matrix.GetLength(1); // height

        var result = new TResult[h * w];

        for (int i = 0; i < w; ++i)
            for (int j = 0; j < h; ++j)
                result[i * h + j] = selector(j, i, matrix[i, j]);

        return result;
    }

 

    public static List<T> ToList<T>(this T[,] matrix)
    {
        return new List<T>(matrix.ToArray());
    }  
    public static List<TResult> ToList<T, TResult>(this T[,] matrix, MatrixSelector<T, TResult> selector)
    {

        return new List<TResult>
            (matrix.ToArray(selector));

    }

    public delegate TResult MatrixSelector<T, TResult>(int x, int y, T source);
    #endregion
}
