/*
 * Plain data holder for a text, a title and an equip flag.
 */
using UnityEngine;

public class FuncOpenUI 
{
    public string sText;
    public string sTitle;
    public bool bEquip;
}
