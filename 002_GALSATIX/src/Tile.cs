using UnityEngine;

/// <summary>
/// One tile of a slot machine reel (Line). It shows the icon of its type (PayData.itemName) and
/// sits in a reel slot: slot 0 at y 270, each next slot 90 lower.
/// </summary>
public class Tile : MonoBehaviour
{
    /// <summary>
    /// Seconds of one roll step; SlotMachine rolls its reels 0.1 s apart.
    /// </summary>
    private const float m_fStepTime = 0.1f;

    public int idx;
    public SlotMachine slotMachine;
    public Line lineScript;

    private int m_iTileType;

    public void SetTileType(int type)
    {
        m_iTileType = type;
        UISprite sprite = GetComponentInChildren<UISprite>();
        if (sprite != null && type >= 0 && type < PayData.itemName.Length)
        {
            sprite.spriteName = PayData.itemName[type];
        }
    }

    public int GetTileType()
    {
        return m_iTileType;
    }

    /// <summary>
    /// Places the tile at the slot at once (a tile wrapping round the reel).
    /// </summary>
    public void MoveTo(int slot)
    {
        TweenPosition tween = GetComponent<TweenPosition>();
        if (tween != null)
        {
            tween.enabled = false;
        }
        transform.localPosition = GetSlotPosition(slot);
    }

    /// <summary>
    /// Slides the tile to the slot in one roll step; the last step of a spin eases out.
    /// </summary>
    public void TweenMoveTo(int slot, bool isLinear)
    {
        TweenPosition tween = TweenPosition.Begin(gameObject, m_fStepTime, GetSlotPosition(slot));
        tween.method = isLinear ? UITweener.Method.Linear : UITweener.Method.EaseOut;
    }

    private static Vector3 GetSlotPosition(int slot)
    {
        return new Vector3(0, 270 - slot * 90, 0);
    }
}
