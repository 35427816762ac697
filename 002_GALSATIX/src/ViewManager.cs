/*
 * A static registry of views keyed by type name. It keeps a cached array of the registered views,
 * which is rebuilt lazily after any Register or UnRegister. OnResize, PostInit and Update loop
 * over that array instead of the dictionary.
 */
using System;
using System.Collections.Generic;

public static class ViewManager
{
    private static ViewBase[] CheckViews()
    {
        // The array is rebuilt only when it is null, and Register and UnRegister set it to null.
        if (_viewArray == null)
        {
            _viewArray = new ViewBase[_viewHashTable.Count];
            _viewHashTable.Values.CopyTo(_viewArray, 0);
        }

        return _viewArray;
    }

    private static ViewBase[] _viewArray = null;
    private static Dictionary<string, ViewBase> _viewHashTable = new Dictionary<string, ViewBase>();


    public static T GetView<T>() where T : ViewBase
    {
        return GetView(typeof(T).Name) as T;
    }


    public static object GetView(string name)
    {
        if (!_viewHashTable.ContainsKey(name))
        {
            return null;
        }

        return _viewHashTable[name];
    }

    public static int GetViewCount()
    {
        return _viewHashTable.Count;
    }

    public static void Init()
    {
    }

    public static void OnGUI()
    {
    }

    public static void OnResize(int oldx, int oldy)
    {
        foreach (ViewBase view in CheckViews())
        {
            view.OnResize(oldx, oldy);
        }
    }

    public static void PostInit()
    {
        foreach (ViewBase view in CheckViews())
        {
            // Views with IsGUI set are skipped here.
            if (!view.IsGUI) view.PostInit();
        }
    }

    public static void Register(Type t, ViewBase obj)
    {
        _viewHashTable.Add(t.Name, obj);
        // Clears the cached array so the next broadcast includes this view.
        _viewArray = null;
    }

    public static void UnRegister(Type t, ViewBase obj)
    {
        _viewHashTable.Remove(t.Name);
        _viewArray = null;
    }

    public static void Update()
    {
        foreach (ViewBase view in CheckViews())
        {
            view.Update();
        }
    }
}
