// Stand-in for NGUI's UIButtonColor and UIButton: a button's state colours its target widget, and
// a click sent to its object (OnClick, as UICamera sends it) runs its onClick list while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 1f, 0.88f, 1f);
    public Color pressed = new Color(0.7f, 0.7f, 0.7f, 1f);
    public Color disabledColor = Color.grey;
    public float duration = 0.2f;
    Color m_defaultColor = Color.white;
    bool m_hasDefault;
    State m_state = State.Normal;

    public Color defaultColor
    {
        get
        {
            TakeDefault();
            return m_defaultColor;
        }
        set
        {
            m_hasDefault = true;
            m_defaultColor = value;
            if (m_state == State.Normal)
            {
                SetState(State.Normal, true);
            }
        }
    }

    public State state
    {
        get { return m_state; }
        set { SetState(value, false); }
    }

    protected UIWidget targetWidget
    {
        get
        {
            GameObject go = tweenTarget != null ? tweenTarget : gameObject;
            return go.GetComponent<UIWidget>();
        }
    }

    // The colour the target had before the button first coloured it.
    void TakeDefault()
    {
        if (!m_hasDefault)
        {
            m_hasDefault = true;
            UIWidget w = targetWidget;
            if (w != null)
            {
                m_defaultColor = w.color;
            }
        }
    }

    /// <summary>
    /// The colour is set at once here, ignoring instant and duration. NGUI's UIButtonColor tweens
    /// it over duration unless instant is true.
    /// </summary>
    public virtual void SetState(State state, bool instant)
    {
        TakeDefault();
        m_state = state;
        UIWidget w = targetWidget;
        if (w != null)
        {
            w.color = state == State.Hover ? hover : state == State.Pressed ? pressed : state == State.Disabled ? disabledColor : m_defaultColor;
        }
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (m_state != State.Disabled)
        {
            SetState(isPressed ? State.Pressed : State.Normal, false);
        }
    }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public bool pixelSnap;
    public string pressedSprite;
    public string _clickSoundName;
    string m_normalSprite;
    bool m_enabled = true;

    // Enabled while the component is on and its collider, if any, takes hits.
    public bool isEnabled
    {
        // Here a button with no collider counts as enabled. NGUI's UIButton counts it as disabled
        // unless it has an enabled collider or 2D collider.
        get
        {
            if (!enabled || !m_enabled)
            {
                return false;
            }
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            m_enabled = value;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
            }
            SetState(value ? State.Normal : State.Disabled, false);
        }
    }

    public string normalSprite
    {
        get { return m_normalSprite; }
        set
        {
            m_normalSprite = value;
            if (state == State.Normal)
            {
                SetSprite(value);
            }
        }
    }

    public override void SetState(State state, bool instant)
    {
        base.SetState(state, instant);
        if (state == State.Pressed && !string.IsNullOrEmpty(pressedSprite))
        {
            SetSprite(pressedSprite);
        }
        else if (state != State.Pressed && !string.IsNullOrEmpty(m_normalSprite))
        {
            SetSprite(m_normalSprite);
        }
    }

    void SetSprite(string name)
    {
        UISprite sp = targetWidget as UISprite;
        if (sp != null && !string.IsNullOrEmpty(name))
        {
            sp.spriteName = name;
        }
    }

    /// <summary>
    /// Runs onClick without setting UIButton.current. NGUI's UIButton sets UIButton.current to this
    /// button while the list runs.
    /// </summary>
    protected virtual void OnClick()
    {
        if (isEnabled)
        {
            EventDelegate.Execute(onClick);
        }
    }
}

// Stand-in for NGUI's UIEventListener: delegates called by the events that UICamera sends to its
// object.
public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick;
    public BoolDelegate onPress;
    public VoidDelegate onDragStart;
    public VectorDelegate onDrag;
    public VoidDelegate onDragEnd;
    public VoidDelegate onDragOver;
    public VoidDelegate onDragOut;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDragStart()
    {
        if (onDragStart != null)
        {
            onDragStart(gameObject);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, delta);
        }
    }

    void OnDragEnd()
    {
        if (onDragEnd != null)
        {
            onDragEnd(gameObject);
        }
    }

    void OnDragOver(GameObject dragged)
    {
        if (onDragOver != null)
        {
            onDragOver(gameObject);
        }
    }

    void OnDragOut(GameObject dragged)
    {
        if (onDragOut != null)
        {
            onDragOut(gameObject);
        }
    }
}
