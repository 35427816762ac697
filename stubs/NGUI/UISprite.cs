// Stand-in for NGUI's UISprite and UITexture: they hold the names of their sprite and atlas, or
// their texture, and take their size from them. Nothing is drawn.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    UIAtlas m_atlas;
    // Unity gives a serialized string field "" where the prefab sets none.
    string m_spriteName = "";

    public UIAtlas atlas
    {
        get { return m_atlas; }
        set { m_atlas = value; }
    }

    public string spriteName
    {
        get { return m_spriteName; }
        set
        {
            m_spriteName = value;
            MarkAsChanged();
        }
    }

    public UISpriteData GetAtlasSprite()
    {
        return m_atlas != null ? m_atlas.GetSprite(m_spriteName) : null;
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        UISpriteData sp = GetAtlasSprite();
        if (sp != null && type != Type.Sliced && type != Type.Tiled)
        {
            width = sp.width;
            height = sp.height;
        }
    }
}

public class UITexture : UIBasicSprite
{
    Texture m_texture;

    public Texture mainTexture
    {
        get { return m_texture; }
        set
        {
            m_texture = value;
            MarkAsChanged();
        }
    }

    public override void MakePixelPerfect()
    {
        base.MakePixelPerfect();
        if (m_texture != null)
        {
            width = m_texture.width;
            height = m_texture.height;
        }
    }
}
