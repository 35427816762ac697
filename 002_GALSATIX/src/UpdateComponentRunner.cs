using UnityEngine;

/// <summary>
/// The hidden object's component that steps UpdateComponentManager each frame.
/// </summary>
public class UpdateComponentRunner : MonoBehaviour
{
    void Update()
    {
        Singleton<UpdateComponentManager>.Instance.Update(Time.deltaTime, Time.fixedDeltaTime, Time.unscaledDeltaTime);
    }
}
