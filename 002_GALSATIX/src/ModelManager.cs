/*
 * A static registry of models keyed by their runtime class name, with broadcast methods that call
 * each registered model in dictionary order. GetModel<T> looks up typeof(T).Name, so a model is
 * found only under its exact class name, not under a base type. InitModelData and ResetZeroHour
 * catch and log each model's exception so the remaining models still run; the other broadcasts do
 * not catch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manage all the ModelBase instance
/// </summary>
public static class ModelManager
{
    private static Dictionary<string, ModelBase> _modelHashTable = new Dictionary<string, ModelBase>();


    public static T GetModel<T>() where T : ModelBase
    {
        // Returns null when the name is missing or the stored object is not a T.
        return GetModel(typeof(T).Name) as T;
    }


    public static object GetModel(string name)
    {
        if (!_modelHashTable.ContainsKey(name))
        {
            return null;
        }

        return _modelHashTable[name];
    }

    public static void Init()
    {

    }

    public static void InitModelData(bool bIsFresh)
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            try
            {
                // ClearModelData runs first because models create their containers there;
                // AchievementModel.InitModelData, for example, adds to a dictionary built in
                // ClearModelData.
                pair.Value.ClearModelData();
                pair.Value.InitModelData(bIsFresh);
            }
            catch (Exception ex)
            {
                CAppLogPrint.ExceptionFormat(ex);
            }
        }
    }

    public static void ClearModelData()
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            // Clear runs before ClearModelData for each model.
            pair.Value.Clear();
            pair.Value.ClearModelData();
        }
    }

    public static void Reset_Time(int iType)
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            pair.Value.Reset_Time(iType);
        }
    }

    public static void TimingSave()
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            pair.Value.TimingSave();
        }
    }


    public static void Register(ModelBase model)
    {
        // Add throws on a duplicate name, including two classes with the same name in different
        // namespaces.
        _modelHashTable.Add(model.GetType().Name, model);
    }

    public static void UnRegister(ModelBase model)
    {
        _modelHashTable.Remove(model.GetType().Name);
    }

    public static void ResetCheckNews()
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            pair.Value.CheckFuncNews();
        }
    }

    /// 零点刷新
    public static void ResetZeroHour()
    {
        foreach (KeyValuePair<string, ModelBase> pair in _modelHashTable)
        {
            try
            {
                pair.Value.UpdateZeroTime();
            }
            catch (Exception ex)
            {
                CAppLogPrint.ErrorFormat("零点刷新错误 {0} \n  {1} ", pair.Value.GetType().Name, ex.StackTrace);
            }
        }
    }
}
