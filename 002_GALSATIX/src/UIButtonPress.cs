/*
 * Shows the target while the NGUI press is held and hides it on release; Start hides it first.
 */
using UnityEngine;

public class UIButtonPress : MonoBehaviour
{
    public GameObject target;

    private void Start()
    {
        if (target != null)
        {
            target.SetActive(false);
        }
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            target.SetActive(true);
        }else
        {
            target.SetActive(false);
        }
    }
}
