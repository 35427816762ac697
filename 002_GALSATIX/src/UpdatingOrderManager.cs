/*
 * Keeps two rotating counters that other code can read through Instance. Update steps
 * UpdatingIndex through 0..MaxUpdatingIndex at a time-based pace, and FixedUpdate toggles
 * FixedUpdatingIndex between 0 and 1 on each physics step. RacingManager sets both maximums from
 * the number of registered racers.
 */
using UnityEngine;

public class UpdatingOrderManager : MonoBehaviour {

    public static UpdatingOrderManager Instance = null;

    private int _updatingIndex;
    private int _fixedUpdatingIndex;
    private int _maxUpdatingIndex;
    private int _maxFixedUpdatingIndex;

    /// <summary>
    /// Updating脚本数量强求两帧运行完成
    /// </summary>
    private float _timer = 0;
    private float _minUpdatingInterval = 0.01f;

    public int UpdatingIndex
    {
        get { return _updatingIndex; }
    }

    public int FixedUpdatingIndex
    {
        get { return _fixedUpdatingIndex; }
    }

    public int MaxUpdatingIndex
    {
        get { return _maxUpdatingIndex; }
        set
        {
            _maxUpdatingIndex = Mathf.Max(0, value);
            // The full cycle is aimed at about 0.1 seconds, with the step kept between 0.02 and
            // 0.1. Examples: max 3 gives about 0.033, max 10 gives 0.02, and max 0 gives 0.1.
            _minUpdatingInterval = Mathf.Clamp((_maxUpdatingIndex > 0) ? 0.1f / _maxUpdatingIndex : 0.1f, 0.02f, 0.1f);
        }
    }

    public int MaxFixedUpdatingIndex
    {
        get { return _maxFixedUpdatingIndex; }
        set
        {
            _maxFixedUpdatingIndex = Mathf.Max(0, value);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Time is added after the check, so the index advances on the first frame after the
        // interval is exceeded. It wraps from the maximum back to 0, giving max+1 distinct values.
        if (_timer > _minUpdatingInterval)
        {
            _timer = 0;
            if (_updatingIndex >= _maxUpdatingIndex)
            {
                _updatingIndex = 0;
            }
            else
            {
                _updatingIndex += 1;
            }
        }
        _timer += Time.deltaTime;
    }

    void FixedUpdate()
    {
        // The fixed counter ignores MaxFixedUpdatingIndex and always alternates 0, 1, 0, 1.
        if (_fixedUpdatingIndex >= 1)
        {
            _fixedUpdatingIndex = 0;
        }
        else
        {
            _fixedUpdatingIndex += 1;
        }
    }
}
