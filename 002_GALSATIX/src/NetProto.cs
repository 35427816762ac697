/// <summary>
/// The step a PVP match has reached: W_ steps wait on the web server, T_ steps on the socket
/// servers.
/// </summary>
public enum NetProto
{
    None = 0,
    W_PVPPeiDui,
    T_LinkProxyServer,
    T_HostInfo,
    T_AddNetAICar,
    T_LoadScene,
    T_SceneLoadOK,
    T_EnterGameScene,
    T_EliminationRole,
    T_MySelfEnd,
    T_BalanceTimer,
    T_GameBalance,
}
