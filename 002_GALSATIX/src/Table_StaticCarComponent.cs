/*
 * Serializable car component row: id, model name, slot index and texture UV name.
 */
using System;

[Serializable]
public class Table_StaticCarComponent
{
    public int _iId { get; set; }
    public string _strModelName { get; set; }
    public int _iSlotIndex { get; set; }
    public string _strTexUVName { get; set; }
}
