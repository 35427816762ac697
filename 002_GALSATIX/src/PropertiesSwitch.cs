/*
 * Snapshots a Transform's name, parent, position, rotation and scale under a string id and later
 * writes them back, so an object can be moved or reparented and then restored.
 * PropertiesSwitch.SaveProperty creates or reuses the item for an id and calls Save; ResetProperty
 * calls Reset on it. Position and rotation are captured in world or local space, as chosen at save
 * time, while scale is always local.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropertiesSwitchItem
{
    private Transform _parTransform;
    private Transform _selfTransform;
    private Vector3 _position = Vector3.zero;
    private Vector3 _eularAngle = Vector3.zero;
    private Vector3 _localScale = Vector3.one;
    private string _name = string.Empty;
    /// <summary>
    /// Set only by Save. It decides whether Position and EularAngle hold world or local values, and
    /// Reset reads them back in the same space.
    /// </summary>
    private bool _keepInWorldSpace = true;

    public Transform ParTransform
    {
        get { return _parTransform; }
        set { _parTransform = value; }
    }

    public Transform SelfTransform
    {
        get { return _selfTransform; }
        set { _selfTransform = value; }
    }

    public Vector3 Position
    {
        get { return _position; }
        set { _position = value; }
    }

    public Vector3 EularAngle
    {
        get { return _eularAngle; }
        set { _eularAngle = value; }
    }

    public Vector3 LocalScale
    {
        get { return _localScale; }
        set { _localScale = value; }
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public bool KeepInWorldSpace
    {
        get { return _keepInWorldSpace; }
    }

	/// <summary>
	/// A null transform returns before anything changes, so any earlier snapshot stays intact.
	/// </summary>
	public void Save(Transform transform, bool keepInWorldSpace)
	{
        if (null == transform)
            return;

        _keepInWorldSpace = keepInWorldSpace;

        SelfTransform = transform;
        Name = SelfTransform.name;

        if (KeepInWorldSpace)
        {
            Position = SelfTransform.position;
            EularAngle = SelfTransform.eulerAngles;
        }
        else
        {
            Position = SelfTransform.localPosition;
            EularAngle = SelfTransform.localEulerAngles;
        }
        
		LocalScale = SelfTransform.localScale;
        ParTransform = SelfTransform.parent;
    }

	public void Reset()
    {
        if (null == SelfTransform)
            return;

        SelfTransform.name = Name;
        // The parent is restored before position and rotation, so local values are applied in the
        // original parent's space.
        SelfTransform.parent = ParTransform;

        if (KeepInWorldSpace)
        {
            SelfTransform.position = Position;
            SelfTransform.eulerAngles = EularAngle;
        }
        else
        {
            SelfTransform.localPosition = Position;
            SelfTransform.localEulerAngles = EularAngle;
        }

        SelfTransform.localScale = LocalScale;
    }
}

public static class PropertiesSwitch
{
    public static Dictionary<string, PropertiesSwitchItem> SwitchDic
    {
        get { return _switchDic; }
    }

    public static void SaveProperty(string id, Transform transform, bool keepInWorldSpace = true)
    {
        if (null == transform)
            return;

        // An existing id is reused, and the new snapshot overwrites its old values.
        if (!_switchDic.ContainsKey(id))
            _switchDic.Add(id, new PropertiesSwitchItem());
        _switchDic[id].Save(transform, keepInWorldSpace);
    }

    /// <summary>
    /// Unknown ids are ignored. The snapshot is kept after a reset, so the same id can be reset
    /// again.
    /// </summary>
    public static void ResetProperty(string id)
    {
        if (!_switchDic.ContainsKey(id))
            return;

        _switchDic[id].Reset();
    }

    /// <summary>
    /// Static and shared by all callers; entries are added by SaveProperty and never removed here.
    /// </summary>
    private static Dictionary<string, PropertiesSwitchItem> _switchDic = new Dictionary<string, PropertiesSwitchItem>();
}
