/*
 * Table row holding an id, a family name and a name part for AI players.
 */
using UnityEngine;

public class Table_AiName : Table_DataBase
{
    public int iTableId { get; set; }
    public string sFamilyName { get; set; }
    public string sAiName { get; set; }
}
