using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Steps the added UpdateComponents each frame, from a hidden object that lives through scene loads
/// and is made with the first component.
/// </summary>
public class UpdateComponentManager
{
    private List<UpdateComponent> _listComponent = new List<UpdateComponent>();

    private UpdateComponentRunner _runner = null;

    /// <summary>
    /// eUpdateSpace.UpdateTime_None, the only space, steps the component every frame. A component
    /// added twice is stepped once.
    /// </summary>
    public void AddUpdateComponent(UpdateComponent component, eUpdateSpace space)
    {
        if (!_listComponent.Contains(component))
        {
            _listComponent.Add(component);
        }
        if (_runner == null)
        {
            GameObject obj = new GameObject("UpdateComponentManager");
            Object.DontDestroyOnLoad(obj);
            _runner = obj.AddComponent<UpdateComponentRunner>();
        }
    }

    public void DelUpdateComponent(UpdateComponent component)
    {
        _listComponent.Remove(component);
    }

    /// <summary>
    /// A component added during a step is first stepped in the next frame; one removed during it is
    /// not stepped again.
    /// </summary>
    public void Update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
    {
        UpdateComponent[] components = _listComponent.ToArray();
        for (int i = 0; i < components.Length; i++)
        {
            if (_listComponent.Contains(components[i]))
            {
                components[i].update(deltaTime, fixedDeltaTime, realDeltaTime);
            }
        }
    }
}
