/// <summary>
/// Kind of key frame of a cinematic clip; MaxValue marks none.
/// </summary>
public enum eCimematicKeyFrameType
{
    DialogGroupStart,
    SoundEffect,
    EffectStart,
    EffectEnd,
    MaxValue,
}
