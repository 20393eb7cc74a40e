/*
 * Saves and loads objects with BinaryFormatter, either as files under
 * Application.persistentDataPath or as Base64 strings. SavePreferences and BinarySerialize write
 * through a memory buffer to a file. LoadPreferences and LoadPreferencesBase64 read back through
 * BinaryDeserialize and BinaryDeserializeBase64. Those two attach SavedTypesBinder, so any type
 * that IsSaved rejects raises a SerializationException. They also fall back to a new T() when the
 * file is missing or the formatter reports that exception. Every file operation resolves names
 * with the one-argument GetFullPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Binary serializer for storing prefs and config
/// </summary>
public static class BinarySerializer
{
    #region Preferences

    /// <summary>
    /// Loads the preferences.
    /// </summary>
    /// <returns>The preferences.</returns>
    /// <param name="pref_name">Preference name.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static T LoadPreferences<T>(string pref_name) where T : new()
    {
        T some_class = BinaryDeserialize<T>(pref_name);

        // BinaryDeserialize already returns a fresh T when the file is absent or unreadable. This
        // check also replaces a null result, so callers never get null. For a value type T the
        // test is never true.
        if (some_class == null)
        {
            some_class = new T();
        }

        return some_class;
    }

    public static T LoadPreferencesBase64<T>(string server_data) where T : new()
    {
        // This is the same fallback as LoadPreferences, but it reads Base64 text such as
        // SerializeToString produces. Invalid Base64 throws from Convert.FromBase64String instead
        // of falling back.
        T some_class = BinaryDeserializeBase64<T>(server_data);

        if (some_class == null)
        {
            some_class = new T();
        }

        return some_class;
    }

    /// <summary>
    /// Saves the preferences.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="obj">Object.</param>
    /// <typeparam name="T">The 1st type parameter.</typeparam>
    public static void SavePreferences<T>(string name, T obj)
    {
        BinarySerialize(name, obj);
    }

    #endregion

    #region BinaryMethods

    public static void BinarySerialize(string filename, System.Object data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream stream = new MemoryStream();

        try
        {
            // Serializing into memory first means a SerializationException is thrown before
            // File.WriteAllBytes runs, so an existing file is left untouched on failure.
            bf.Serialize(stream, data);
            File.WriteAllBytes(GetFullPath(filename), stream.ToArray());
        }
        catch (System.Runtime.Serialization.SerializationException e)
        {
            Debug.Log("BinarySerialize failed: " + e.Message);
            // The deserializers swallow this exception, but saving rethrows it after logging, so
            // callers learn that the save did not happen.
            throw;
        }
        finally
        {
            stream.Close();
        }
    }

    public static string SerializeToString(object settings)
    {
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memoryStream, settings);
            memoryStream.Flush();
            memoryStream.Position = 0;
            // Returns the formatter bytes as Base64, which is the text BinaryDeserializeBase64
            // decodes.
            return Convert.ToBase64String(memoryStream.ToArray());
        }
    }

    public static T BinaryDeserialize<T>(string filename) where T : new()
    {
        // Starting from a fresh instance gives the result for a missing file and for a caught
        // SerializationException, including one raised by SavedTypesBinder for a refused type.
        // Other exceptions propagate, such as an InvalidCastException when the file holds a
        // different type.
        T some_class = new T();
        if (FileExists(filename))
        {
            FileStream file = File.Open(GetFullPath(filename), FileMode.Open, FileAccess.Read);
            BinaryFormatter bf = new BinaryFormatter { Binder = new SavedTypesBinder() };
            try
            {
                some_class = (T)bf.Deserialize(file);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("BinaryDeserialize failed: " + e.Message);
            }
            finally
            {
                // Closed in finally so the file handle is released whether or not deserialization
                // succeeds.
                file.Close();
            }
        }
        return some_class;
    }

    public static T BinaryDeserializeBase64<T>(string server_data) where T : new()
    {
        // Decoding happens outside the try, so malformed Base64 throws FormatException to the
        // caller.
        byte[] bytes = Convert.FromBase64String(server_data);
        BinaryFormatter bf = new BinaryFormatter { Binder = new SavedTypesBinder() };
        T some_class = new T();
        using (var serializationStream = new MemoryStream(bytes))
        {
            try
            {
                // Fix: If we skip this, we will get "BinaryFormatter failed to Deserialize. The serialization stream contains no inner elements."
                serializationStream.Seek(0, SeekOrigin.Begin);

                some_class = (T)bf.Deserialize(serializationStream);
            }
            catch (System.Runtime.Serialization.SerializationException e)
            {
                Debug.Log("BinaryDeserialize failed: " + e.Message);
            }

            return some_class;
        }
    }

    public static bool FileExists(string filename)
    {
        return File.Exists(GetFullPath(filename));
    }

    public static void Delete(string filename)
    {
        File.Delete(GetFullPath(filename));
    }

    #endregion

    #region UtilityMethods

    /// <summary>
    /// Joins persistentDataPath, a double slash and the name unchanged, e.g. "prefs.dat" gives
    /// persistentDataPath + "//prefs.dat". No extension is added, so callers include it themselves.
    /// </summary>
    public static string GetFullPath(string filename)
    {
        string FS;

        FS = @"//";

        return Application.persistentDataPath + FS + filename;
    }

    /// <summary>
    /// Same join with an added dot and extension: ("save", "bin") gives persistentDataPath +
    /// "//save.bin". None of the file methods here call this overload.
    /// </summary>
    public static string GetFullPath(string filename, string file_extention)
    {
        string FS;
        FS = @"//";

        return string.Format(@"{0}{1}{2}.{3}", Application.persistentDataPath, FS, filename, file_extention);
    }

    #endregion

    /// <summary>
    /// Lets the formatter build only what the game saves: its own types, primitives, strings,
    /// enums, System.Type and the generic collections of these; anything else is refused.
    /// </summary>
    private sealed class SavedTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // Resolves the type by its assembly-qualified name. A name that cannot be resolved
            // gives null and is refused like a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaved(type))
            {
                throw new SerializationException("Type is not allowed in saved data: " + typeName);
            }
            return type;
        }

        private static bool IsSaved(Type type)
        {
            // Arrays are judged by their element type, recursively, so int[][] passes by way of
            // int.
            if (type.IsArray)
            {
                return IsSaved(type.GetElementType());
            }
            // A generic type needs every type argument to pass first, and then must pass the
            // checks below itself. List<string> passes because string passes and List<> lives in
            // System.Collections.Generic of the core library.
            if (type.IsGenericType && !type.GetGenericArguments().All(IsSaved))
            {
                return false;
            }
            return type.Assembly == typeof(BinarySerializer).Assembly
                || type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Type)
                || type.FullName == "System.UnitySerializationHolder"
                || (type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic");
        }
    }
}
