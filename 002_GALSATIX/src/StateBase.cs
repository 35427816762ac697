/// <summary>
/// Runs a timed UI-driven state through a guarded Enter, Excute and Exit cycle. Enter is ignored
/// while the state is already on. When it does run, it resets duration, records whether a guide is
/// running and looks up the fight panel. Excute adds each frame's deltaTime to duration. Exit
/// clears the panel reference. The OnEnter, OnExcute and OnExit hooks run only when the panel was
/// found, yet isTrue and duration still change without it, so subclasses can safely use fightPanel
/// inside the hooks.
/// </summary>
public abstract class StateBase
{
    public bool isTrue { get; private set; }

    public float duration { get; private set; }

    protected bool isGuide { get; private set; }

    protected Character character { get; private set; }

    protected CarControl carControl { get; private set; }

    protected UIFightPanel fightPanel { get; private set; }

    protected InGamingControl inControl { get; private set; }

    protected Character_Me mySelf { get; private set; }

    public StateBase(CarControl carControl)
    {
        isTrue = false;
        isGuide = false;
        fightPanel = null;
        this.carControl = carControl;
        character = carControl._ObjCharacterRef;
        mySelf = character as Character_Me;
        inControl = ControlManager.GetControl<InGamingControl>();
    }

    protected abstract void OnEnter();

    protected abstract void OnExcute();

    protected abstract void OnExit();

    public void Enter()
    {
        if (isTrue)
            return;

        isTrue = true;
        duration = 0f;
        isGuide = GuideStatic.IsGuiding();
        fightPanel = Singleton<GUIManager>.Instance.GetPanel<UIFightPanel>();
        if (fightPanel != null)
        {
            OnEnter();
        }
    }

    public void Excute()
    {
        if (!isTrue)
            return;

        duration += UnityEngine.Time.deltaTime;
        if (fightPanel != null)
        {
            OnExcute();
        }
    }

    public void Exit()
    {
        if (!isTrue)
            return;

        isTrue = false;
        if (fightPanel != null)
        {
            OnExit();
        }
        fightPanel = null;
    }
}
