/*
 * Stores generic lists and dictionaries in PlayerPrefs as Base64 text of their BinaryFormatter
 * serialization, and reads them back. Loading a key that doesn't exist returns a new empty
 * collection. Deserialize installs SavedTypeBinder, which resolves only the requested collection
 * type, types within its generic arguments, and generic collection types from List's assembly. Any
 * other type named in the stream raises a SerializationException.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public static class PlayerPrefsUtility
{
    //-----------------------------------------------------
    // List オブジェクトを Serialize し base64 で保存
    //-----------------------------------------------------
    public static void SaveList<T>(string key, List<T> value)
    {
        string binStr = Serialize<List<T>>(value);
        PlayerPrefs.SetString(key, binStr);
    }

    //-----------------------------------------------------
    // Dictionary オブジェクトを Serialize し base64 で保存
    //-----------------------------------------------------
    public static void SaveDict<Key, Value>(string key, Dictionary<Key, Value> value)
    {
        string binStr = Serialize<Dictionary<Key, Value>>(value);
        PlayerPrefs.SetString(key, binStr);
    }

    //-----------------------------------------------------
    // List オブジェクトを Deserialize して返す
    //-----------------------------------------------------
    public static List<T> LoadList<T>(string key)
    {
        // For example, LoadList<string> on a key that was never saved returns an empty list. A
        // stored string that isn't valid Base64, or doesn't hold a List<T>, throws from
        // Deserialize.
        if (PlayerPrefs.HasKey(key) == true)
        {
            string binStr = PlayerPrefs.GetString(key);
            return Deserialize<List<T>>(binStr);
        }
        // 存在しなければ新規で返す
        return new List<T>();
    }

    //-----------------------------------------------------
    // Dictionary オブジェクトを Deserialize して返す
    //-----------------------------------------------------
    public static Dictionary<Key, Value> LoadDict<Key, Value>(string key)
    {
        if (PlayerPrefs.HasKey(key) == true)
        {
            string binStr = PlayerPrefs.GetString(key);
            return Deserialize<Dictionary<Key, Value>>(binStr);
        }
        // 存在しなければ新規で返す
        return new Dictionary<Key, Value>();
    }

    //-----------------------------------------------------
    // T型を Serialize して string で返す
    //-----------------------------------------------------
    static string Serialize<T>(T obj)
    {
        var bf = new BinaryFormatter();
        var ms = new MemoryStream();

        bf.Serialize(ms, obj);
        return System.Convert.ToBase64String(ms.GetBuffer());
    }

    //-----------------------------------------------------
    // T型を Deserialize して 返す
    //-----------------------------------------------------
    static T Deserialize<T>(string str)
    {
        byte[] bytes = System.Convert.FromBase64String(str);
        var bf = new BinaryFormatter();
        // The binder is set before Deserialize runs, so every type name in the stream passes
        // through BindToType.
        bf.Binder = new SavedTypeBinder<T>();
        var ms = new MemoryStream(bytes);

        return (T)bf.Deserialize(ms);
    }

    //-----------------------------------------------------
    // 保存した型だけを読む（T とその型引数、List・Dictionary が中に持つ型）
    //-----------------------------------------------------
    sealed class SavedTypeBinder<T> : System.Runtime.Serialization.SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The name is resolved together with its assembly as written in the stream; a name
            // that can't be loaded gives null and is rejected like a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsSaved(type))
            {
                throw new System.Runtime.Serialization.SerializationException("Unexpected type: " + typeName);
            }
            return type;
        }

        static bool IsSaved(Type type)
        {
            // An array is judged by its element type; for example, string[] passes when string is
            // part of T.
            if (type.IsArray)
            {
                return IsSaved(type.GetElementType());
            }
            // A generic type passes only if each of its arguments passes and its open definition
            // does. For T = Dictionary<string,int>, KeyValuePair<string,int> passes through the
            // namespace rule once string and int pass.
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsSaved(arg))
                    {
                        return false;
                    }
                }
                type = type.GetGenericTypeDefinition();
            }
            return IsPartOf(typeof(T), type)
                || (type.Namespace == "System.Collections.Generic" && type.Assembly == typeof(List<>).Assembly);
        }

        static bool IsPartOf(Type saved, Type type)
        {
            // A type is part of T when it equals T, is T's open generic definition, or is part of
            // one of T's generic arguments, checked recursively; for List<int>, that admits
            // List<int>, List<> and int.
            if (saved == type || (saved.IsGenericType && saved.GetGenericTypeDefinition() == type))
            {
                return true;
            }
            foreach (Type arg in saved.GetGenericArguments())
            {
                if (IsPartOf(arg, type))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
