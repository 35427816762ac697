/// <summary>
/// State of one sign-in day.
/// </summary>
public enum ESignInState
{
    UnSignIn = 0,
    SignIn,
    Retroactive,
    Finish,
}
