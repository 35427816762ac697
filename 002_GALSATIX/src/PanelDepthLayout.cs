/*
 * Keeps this object's UIPanel layered relative to a target panel by setting its depth to
 * target.depth + offset on Start and on every OnEnable; the default offset of -1 places it one
 * below.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class PanelDepthLayout : MonoBehaviour
{
    public UIPanel target;
    public int offset = -1;

    void Start()
    {
        if (target != null)
            GetComponent<UIPanel>().depth = target.depth + offset;
    }

    void OnEnable()
    {
        if (target != null)
            GetComponent<UIPanel>().depth = target.depth + offset;
    }

    void Update()
    {

    }
}
