/// <summary>
/// Values of Table_CarControlSound.soundType: an Epilogue row plays its first sound once.
/// </summary>
public static class ECarControlSoundType
{
    public const int Epilogue = Table_CarControlSound.soundType_3;
}
