/*
 * Looks up the description text that a PropertiesDesc-style attribute attaches to a named field of
 * a type, usually an enum member. The descriptions for each type are gathered once by reflection
 * into a static cache and reused on later lookups.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 用于属性描述的特性类型
/// </summary>
[AttributeUsage(AttributeTargets.Field | AttributeTargets.Enum)]
public class PropertiesDesc : Attribute
{
    public PropertiesDesc(string desc)
    {
        Desc = desc;
    }

    /// <summary>
    /// 描述
    /// </summary>
    public string Desc { get; private set; }
}

public class AttributeUtils
{
    /// <summary>
    /// 通过属性对象获取 具有制定类型属性特性（ PropertiesDesc ）的描述
    /// </summary>
    /// <typeparam name="T">PropertiesDesc类型</typeparam>
    /// <param name="p">枚举对象</param>
    /// <returns>第一个取到的描述</returns>
    public static string GetDescByProperties<T>(object p)
    {
        Type type = p.GetType();
        // For an enum value, ToString gives the member name, which matches the field names stored
        // in the cache.
        string fieldName = p.ToString();
        return GetDescByProperties<T>(type, fieldName);
    }

    private static Dictionary<Type, Dictionary<string, string>> cache = new Dictionary<Type, Dictionary<string, string>>();

    /// <summary>
    /// 通过属性成员名称和对应的parent类型来获取 具有制定类型属性特性（ PropertiesDesc ）的描述
    /// </summary>
    /// <typeparam name="T">PropertiesDesc类型</typeparam>
    /// <param name="type">父级类型</param>
    /// <param name="fieldName">属性字段名</param>
    /// <returns>第一个取到的描述</returns>
    public static string GetDescByProperties<T>(Type type, string fieldName)
    {
        // The cache is keyed by type alone, so the T of the first lookup for a type decides which
        // attribute's descriptions are stored for it.
        if (!cache.ContainsKey(type))
        {
            Cache<T>(type);
        }
        var typeCache = cache[type];

        // A field with no description gives back a message string rather than null.
        return typeCache.ContainsKey(fieldName)
            ? typeCache[fieldName]
            : string.Format(
                "Can not found such desc for field `{0}` in type `{1}`",
                fieldName, type.Name);
    }

    private static void Cache<T>(Type type)
    {
        Dictionary<string, string> fieldDescs = new Dictionary<string, string>();
        cache.Add(type, fieldDescs);
        // Only public fields are read; for an enum these are its members.
        var list = type.GetFields();
        foreach (var fi in list)
        {
            // Only the first matching attribute counts, and T must expose a readable Desc
            // property, which is read here by reflection.
            var attributes = fi.GetCustomAttributes(typeof(T), true);
            if (attributes.Length > 0)
            {
                var customAtt = (T)attributes[0];
                var atttype = customAtt.GetType();
                var pInfo = atttype.GetProperty("Desc");
                fieldDescs.Add(fi.Name, pInfo.GetValue(customAtt, null).ToString());
            }
        }
    }
}
