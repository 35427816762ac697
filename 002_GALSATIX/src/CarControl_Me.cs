/*
 * Local-player variant of CarControl; its constructor only forwards the Character_Me to the base.
 */
using UnityEngine;

public class CarControl_Me : CarControl
{
    #region Construct

    public CarControl_Me(Character_Me character) : base(character) { }

    #endregion
}
