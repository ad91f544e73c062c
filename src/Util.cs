/*
 * Static helpers for XML serialization with XmlSerializer and for deep copies made through
 * reflection. The serialize and deserialize methods log exceptions through Debug.LogError instead
 * of throwing them. The readers return default(T) on failure, so callers must check for null or
 * default. DeepCopy recurses through arrays and instance fields and returns value types and
 * strings unchanged.
 */
using System;
using System.Text;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Reflection;

public static class Util
{
    /// <summary>
    /// 오브젝트를 SerializeMode에 맞추어 xml 파일을 생성합니다.
    /// <param name="obj"> 컨버트하고자 하는 오브젝트입니다</param>
    /// <param name="fileName">파일이 생성될 경로를 포함한 파일명입니다.</param>
    /// </summary>
    public static void SerializeObject(object obj, string fileName)
    {
        // FileMode.Create truncates any existing file up front, so a serialization that throws can
        // leave an empty or partial file behind.
        using (FileStream stream = File.Open(fileName, FileMode.Create))
        {
            using (StreamWriter strWrite = new StreamWriter(stream, Encoding.UTF8))
            {
                try
                {
                    // 네임스페이스 생성 및 초기화            
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces();

                    // 네임 스페이스 추가
                    ns.Add(string.Empty, string.Empty);

                    // The serializer is built from the runtime type, so a derived object is
                    // written with its own fields and its own root element name.
                    XmlSerializer xs = new XmlSerializer(obj.GetType());
                    xs.Serialize(strWrite, obj, ns);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                finally
                {
                    strWrite.Close();
                    stream.Close();
                }
            }
        }
    }

    /// <summary>
    /// Reads XML text into T; malformed text or a root that does not match T is logged, and
    /// default(T) is returned, which is null for reference types.
    /// </summary>
    public static T DeserializeObjectByString<T>(string data)
    {
        StringReader sr = new StringReader(data);
        XmlReader xr = XmlReader.Create(sr);

        try
        {
            XmlSerializer ser = new XmlSerializer(typeof(T));
            object obj = ser.Deserialize(xr);
            return (T)obj;
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }

        return default(T);
    }

    /// <summary>
    /// 타입을 명시해 해당하는 파일을 리턴합니다.
    /// </summary>
    /// <typeparam name="T">타입</typeparam>
    /// <param name="fileName">경로를 포함한 파일 이름</param>
    public static T DeserializeObjectByFilePath<T>(string fileName)
    {
        // A missing file is logged only as info and yields default(T), like a parse failure but
        // without an error entry.
        if (!File.Exists(fileName))
        {
            Debug.Log(String.Format("File({0}) does not exists", fileName));
            return default(T);
        }

        using (FileStream fs = File.Open(fileName, FileMode.Open))
        {
            using (StreamReader sReader = new StreamReader(fs, Encoding.UTF8))
            {
                try
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    return (T)xs.Deserialize(sReader);
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                }
                finally
                {
                    sReader.Close();
                    fs.Close();
                }
            }
        }

        return default(T);
    }

    /// <summary>
    /// 깊은 복사를 수행합니다.
    /// </summary>
    /// <param name="obj">깊은 복사시킬 오브젝트입니다.</param>
    /// <returns>깊은 복사된 오브젝트</returns>
    public static object DeepCopy(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        Type objType = obj.GetType();

        //원시타입  
        if (objType.IsValueType || objType == typeof(string))
        {
            return obj;
        }
        else if (objType.IsArray)
        {
            Type elementType = objType.GetElementType();
            var array = obj as Array;
            // For example, an object[3] becomes a new object[3] whose three elements each pass
            // through DeepCopy separately.
            Array copiedArray = Array.CreateInstance(elementType, array.Length);

            for (int i = 0; i < array.Length; i++)
            {
                copiedArray.SetValue(DeepCopy(array.GetValue(i)), i);
            }

            return Convert.ChangeType(copiedArray, obj.GetType());
        }
        else if (objType.IsClass)
        {
            // Activator needs a public parameterless constructor here and throws
            // MissingMethodException for a type without one.
            object toret = Activator.CreateInstance(obj.GetType());

            // GetFields on the derived type does not return private fields declared in base
            // classes, so those keep whatever the constructor set.
            FieldInfo[] fields = objType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

            foreach (FieldInfo field in fields)
            {
                object fieldValue = field.GetValue(obj);
                // Null fields are skipped, so the copy keeps the constructor's value for them.
                if (fieldValue == null)
                    continue;

                field.SetValue(toret, DeepCopy(fieldValue));
            }

            return toret;
        }
        else
        {
            throw new ArgumentException("Unknown type");
        }
    }
}
