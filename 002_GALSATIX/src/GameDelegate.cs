/// <summary>
/// Callback signatures with no argument or one object argument, none returning a value.
/// </summary>
public delegate void AnimationsOnFinished();

public delegate void DelObjPara(object obj);

public delegate void DelVoidPara();
