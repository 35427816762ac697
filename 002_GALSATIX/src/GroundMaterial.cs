/*
 * Per-surface driving settings: which tire marks renderer to use, hard or soft type, and grip and
 * drag values.
 */
using UnityEngine;

[System.Serializable]
public class GroundMaterial
{
    public TireMarksRenderer marksRenderer;
    public enum SurfaceType
    {
        Hard,
        Soft
    };

    public SurfaceType surfaceType;
    public float grip = 1; // 抓地力
    public float drag = 0.1f; // 阻力
}
