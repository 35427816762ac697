/*
 * Records a transform's name, world position, Euler angles and parent when constructed, and
 * disables any CarPhysics on it. SetNewName changes the name in the meantime. ResetData
 * reactivates the object and restores the name and parent, then the world position and rotation,
 * and turns CarPhysics back on. Release drops both references, so it has to come after ResetData.
 */
using UnityEngine;
using GALSATIX;

public class CutScenesResetData
{
    private Transform ParTransform;

    public Transform SelfTransform;

    private Vector3 Position = Vector3.zero;

    private Vector3 EularAngle = Vector3.zero;

    private string Name = string.Empty;

    public CutScenesResetData(Transform trans)
    {
        SelfTransform = trans;
        SaveData();
    }

    public void SetNewName(string newName)
    {
        if (null != SelfTransform)
        {
            SelfTransform.name = newName;
        }
    }

    public void SaveData()
    {
        Name = SelfTransform.name;
        Position = SelfTransform.position;
        EularAngle = SelfTransform.eulerAngles;
        ParTransform = SelfTransform.parent;

        GALSATIXLogs.WarningFormat("name =  {0} pos.x = {1}, pos.y = {2}, pos.z = {3}", Name, Position.x, Position.y, Position.z);

        Utils.SetComponentEnable(SelfTransform.GetComponent<CarPhysics>(), false);
    }

    public void ResetData()
    {
        Utils.SetGameObjectActive(SelfTransform.gameObject, true);
        SelfTransform.name = Name;
        // The parent is restored before the position and angles because those setters work in
        // world space, so the recorded world pose comes back under the old parent.
        SelfTransform.parent = ParTransform;
        SelfTransform.position = Position;
        SelfTransform.eulerAngles = EularAngle;

        Utils.SetComponentEnable(SelfTransform.GetComponent<CarPhysics>(), true);
    }

    public void Release()
    {
        ParTransform = null;
        SelfTransform = null;
    }
}
