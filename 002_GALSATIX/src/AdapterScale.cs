/*
 * Sets this object's local scale uniformly to 1.687 when it starts, and again each time InitScale
 * is called.
 */
using UnityEngine;

public class AdapterScale : MonoBehaviour
{
    public const float ratio = 1.687f;

    // Use this for initialization
    void Start()
    {
        transform.localScale = new Vector3(ratio,ratio,ratio);
    }

    public void InitScale()
    {
        transform.localScale = new Vector3(ratio, ratio, ratio);
    }
}
