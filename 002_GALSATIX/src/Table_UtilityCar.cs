/*
 * Utility car row: id, debug text, resource name, color, max speed, light blink time, mass, and
 * the dangerous-pass extra size and nitro amount.
 */
using UnityEngine;

public class Table_UtilityCar : Table_DataBase 
{

    #region Property
    public int _iCarID{ get; set;}
    public string _sDebugInfo { get; set; }
    public string _sResName { get; set; }
    public Color32 _cCarColor { get; set; }
    public float _fMaxSpeed { get; set; }
    public float _fLightBlinkingTime { get; set; }
    public float _fMass { get; set; }
    public Vector3 _v3DangerousPassExtraSize { get; set; }
    public float _fDangerousPassAddNitroCount { get; set; }
    #endregion
}
