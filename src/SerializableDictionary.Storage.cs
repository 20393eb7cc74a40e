using System;

public static class SerializableDictionary
{
    /// <summary>
    /// Holds a dictionary value that Unity cannot serialize as an array element by itself.
    /// </summary>
    [Serializable]
    public class Storage<T>
    {
        public T data;
    }
}
