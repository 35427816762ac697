/*
 * Random selection helpers built on UnityEngine.Random. GetRandomIndex draws distinct indices by
 * removing each pick from a pool. The list, array and dictionary GetRandom overloads map those
 * indices back to elements, so none of them returns the same position twice. Every drawing method
 * reseeds from the clock first, so each result depends on the time of the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MathsUtils
{
    /// <summary>
    /// 设置随机数种子
    /// </summary>
    public static void SetRandomSeed()
    {
        // Ticks is a long, and the unchecked cast keeps only its low 32 bits, so the seed changes
        // every tick and every call reseeds the shared UnityEngine.Random state.
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks; //设置随机数种子
    }

    /// <summary>
    /// 随机去一个整数数组
    /// </summary>
    /// <param name="maxIndex"></param>
    /// <param name="randomCount"></param>
    /// <returns></returns>
    public static int[] GetRandomIndex(int maxIndex, int randomCount)
    {
        // randomCount equal to maxIndex is allowed and yields a random permutation of
        // 0..maxIndex-1; a randomCount of zero yields an empty array.
        if (maxIndex < randomCount)
        {
            throw new Exception("MaxIndex is less than RandomCount");
        }
        // Pool of still-unpicked indices; removing each pick from it is what keeps the results
        // distinct.
        List<int> listRemaining = new List<int>();
        for (int i = 0; i < maxIndex; ++i)
        {
            listRemaining.Add(i);
        }

        int[] result = new int[randomCount];
        SetRandomSeed();
        for (int i = 0; i < result.Length; ++i)
        {
            // Range(int,int) excludes its upper bound, so pickIndex is always a valid position in
            // the shrinking pool. Example: maxIndex 5, randomCount 2; the pool is 0..4, position 3
            // gives 3 and the pool becomes 0,1,2,4, then position 3 gives 4, so the result is
            // {3,4}.
            int pickIndex = UnityEngine.Random.Range(0, listRemaining.Count);
            result[i] = listRemaining[pickIndex];
            listRemaining.RemoveAt(pickIndex);
        }

        return result;
    }

    /// <summary>
    /// 随机取一个列表中元素获得随机列表
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="listLib">完整列表</param>
    /// <param name="randomCount">取数个数</param>
    /// <param name="canRepeat">是否可重复,true：列表里面可以重复出现同一结果；false：不能出现相同结果</param>
    /// <returns></returns>
    public static List<T> Random<T>(List<T> listLib, int randomCount, bool canRepeat = false)
    {
        // A count above the list size goes to CAppLogPrint.ThrowExceptionFormat. When randomCount
        // equals the count, the caller's own list object is returned unchanged and in its original
        // order, whatever canRepeat says.
        if (randomCount > listLib.Count)
        {
            CAppLogPrint.ThrowExceptionFormat("randomCount must be less than list's count!");
        }
        else if (randomCount == listLib.Count)
        {
            return listLib;
        }

        var result = new List<T>();
        // This is a copy, so removals never touch listLib. With canRepeat true nothing is removed,
        // and the same element can be drawn several times.
        List<T> listRemaining = new List<T>(listLib);//临时使用，每次把使用过的列表元素移除

        SetRandomSeed();
        for (int i = 0; i < randomCount; i++)
        {
            int pickIndex = UnityEngine.Random.Range(0, listRemaining.Count);
            result.Add(listRemaining[pickIndex]);
            if (!canRepeat)
            {
                listRemaining.RemoveAt(pickIndex);
            }
        }

        return result;
    }

    /// <summary>
    /// 随机取一个List中元素获得随机数组
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="listLib">完整列表</param>
    /// <param name="randomCount">取数个数</param>
    /// <returns></returns>
    public static T[] GetRandom<T>(List<T> listLib, int randomCount)
    {
        if (Utils.IsListNullOrEmpty(listLib))
        {
            throw new Exception("List is null or empty!");
        }

        T[] arrRandom = new T[randomCount];
        // GetRandomIndex throws when randomCount exceeds the list count, and its indices are
        // distinct, so each list element appears at most once in the array.
        int[] arrRandomIndex = GetRandomIndex(listLib.Count, randomCount);
        for (int i = 0; i < arrRandomIndex.Length; ++i)
        {
            if (i >= randomCount)
                break;

            arrRandom[i] = listLib[arrRandomIndex[i]];
        }

        return arrRandom;
    }

    /// <summary>
    /// 随机取一个Array中元素获得随机数组
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="arrLib">完整数组</param>
    /// <param name="randomCount">取数个数</param>
    /// <returns></returns>
    public static T[] GetRandom<T>(T[] arrLib, int randomCount)
    {
        if (Utils.IsArrayNullOrEmpty(arrLib))
        {
            throw new Exception("Array is null or empty!");
        }

        T[] arrRandom = new T[randomCount];
        // Same scheme as the list overload: the indices are distinct positions in arrLib, and a
        // randomCount above arrLib.Length throws inside GetRandomIndex.
        int[] arrRandomIndex = GetRandomIndex(arrLib.Length, randomCount);
        for (int i = 0; i < arrRandomIndex.Length; ++i)
        {
            if (i >= randomCount)
                break;

            arrRandom[i] = arrLib[arrRandomIndex[i]];
        }

        return arrRandom;
    }

    /// <summary>
    /// 随机取一个Dictionary<TKey, TValue>中元素获得随机数组
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="dicLib">完整数组</param>
    /// <param name="randomCount">取数个数</param>
    /// <returns></returns>
    public static Dictionary<TKey, TValue> GetRandom<TKey, TValue>(Dictionary<TKey, TValue> dicLib, int randomCount)
    {
        if (Utils.IsDictionaryNullOrEmpty(dicLib))
        {
            throw new Exception("Dictionary is null or empty!");
        }

        // Keys are drawn through the list overload, so they are distinct and the Add below never
        // meets a duplicate key. Each value is looked up from dicLib by its key.
        TKey[] arrRandom = GetRandom<TKey>(new List<TKey>(dicLib.Keys), randomCount);
        Dictionary<TKey, TValue> dicRandom = new Dictionary<TKey, TValue>();
        foreach (var item in arrRandom)
        {
            dicRandom.Add(item, dicLib[item]);
        }

        return dicRandom;
    }
}
