/*
 * Serializable record of a step start index, end index and black-screen time.
 */
using UnityEngine;

[System.Serializable]
public class StepOverIndexItem
{
    public int StepStartIndex = -1;
    public int StepEndIndex = -1;
    public float BlackScreenTime = 0f;

    public StepOverIndexItem()
    {
    }
}
