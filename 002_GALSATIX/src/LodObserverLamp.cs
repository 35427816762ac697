/*
 * Drives the Light components on its own GameObject from one value read from the observed LOD
 * object: its LOD level, absolute distance or relative distance. On enable, it sets only the
 * base-class observe flag that matches observTarget and caches the lights. Each matching change
 * event reads the current value and fades light range and intensity from their defaults down to
 * zero between a begin and an end bound. It can also switch the lights off once the value reaches
 * a deactivation bound. Each part runs only when its manage or deactivate flag is set.
 */
using System;
using QuickLod.Observers;
using UnityEngine;

/// <summary>
///     An observer full of options. It can manage the range and the
///     intensity of the managed light objects aswell as deactivate itself
///     when a certain level is reached.
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("Quick Lod/Observers/Lamp observer")]
public class LodObserverLamp : LodObserverBase
{
    #region Inspector Vars

    [SerializeField]
    private bool deactivateAtRange;

    [SerializeField]
    private float deactivationRange;

    [SerializeField]
    private float defaultIntensity;

    [SerializeField]
    private float defaultRange;

    [SerializeField]
    private float intensityBegin;

    [SerializeField]
    private float intensityEnd;

    [SerializeField]
    private bool manageIntensity;

    [SerializeField]
    private bool manageRange;

    [SerializeField]
    private ObserverTarget observTarget;

    [SerializeField]
    private float rangeBegin;

    [SerializeField]
    private float rangeEnd;

    #endregion

    /// <summary>
    /// Filled from the Light components on this GameObject by UpdateManagedLights.
    /// </summary>
    private Light[] managedLights;

    public LodObserverLamp()
    {
        observTarget = ObserverTarget.RelativeDistance;
        // UpdateObservationType clears this on enable and sets only the flag matching
        // observTarget.
        ObserveLevelChange = true;
        manageRange = false;
        defaultRange = 10;
        rangeBegin = 35;
        rangeEnd = 50;
        manageIntensity = false;
        defaultIntensity = 1.0f;
        intensityBegin = 25.0f;
        intensityEnd = 50.0f;
        deactivateAtRange = false;
        deactivationRange = 55;
    }

    #region Observe Event Handlers

    protected override void OnAbsoluteDistanceChanged(object sender,
                                                      EventArgs e)
    {
        base.OnAbsoluteDistanceChanged(sender, e);
        if (observTarget == ObserverTarget.AbsoluteDistance)
        {
            UpdateManagedValues();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // This already applies the light values, filling managedLights first if it is null.
        UpdateObservationType();
        UpdateManagedLights();
    }


    protected override void OnLodLevelChanged(object sender, EventArgs e)
    {
        base.OnLodLevelChanged(sender, e);
        if (observTarget == ObserverTarget.CurrentLodLevel)
        {
            UpdateManagedValues();
        }
    }

    /// <summary>
    ///     (Re)initializes the cached lights.
    /// </summary>
    public void UpdateManagedLights()
    {
        managedLights = gameObject.GetComponents<Light>();
    }

    protected override void OnRelativeDistanceChanged(object sender,
                                                      EventArgs e)
    {
        base.OnRelativeDistanceChanged(sender, e);
        if (observTarget == ObserverTarget.RelativeDistance)
        {
            UpdateManagedValues();
        }
    }

    #endregion

    #region LodObserverLamp functions

    /// <summary>
    ///     Gets the value of the currently observed Lod Level.
    /// </summary>
    /// <returns></returns>
    private float GetCurrentLevel()
    {
        // With no observed object the level is 0, which lies below the constructor's begin bounds,
        // so range and intensity keep their defaults.
        if (ObservedLodObject == null)
        {
            return 0.0f;
        }

        switch (observTarget)
        {
            case ObserverTarget.CurrentLodLevel:
                // A negative LOD level becomes infinity, which is past every end bound, so managed
                // values drop to zero and lights are disabled if deactivation is on.
                return ObservedLodObject.CurrentLodLevel < 0
                           ? float.PositiveInfinity
                           : ObservedLodObject.CurrentLodLevel;
            case ObserverTarget.AbsoluteDistance:
                return ObservedLodObject.AbsoluteDistance;
            case ObserverTarget.RelativeDistance:
                return ObservedLodObject.RelativeDistance;
        }
        return float.PositiveInfinity;
    }

    /// <summary>
    ///     Get the value of a certain attribute at the given level.
    /// </summary>
    /// <param name="level">Level (Distance, Lod Level...) to evaluate.</param>
    /// <param name="defaultValue">Value to return when non is being set.</param>
    /// <param name="begin">Start (value to return)</param>
    /// <param name="end">End (value to return)</param>
    /// <returns></returns>
    private float GetLevelValue(float level, float defaultValue,
                                float begin, float end)
    {
        // Maps the level to 0 at or below begin and 1 at or above end. Example: level 40, begin
        // 35, end 50 gives 5/15 = 0.333, and Lerp(10, 0, 0.333) = 6.67 for range.
        float dist = (Mathf.Clamp(level, begin, end) - begin) / (end - begin);
        // When begin equals end, the clamp yields begin and the division is 0/0, so the value is
        // treated as fully faded to 0.
        if (float.IsNaN(dist))
        {
            dist = 1.0f;
        }
        return Mathf.Lerp(defaultValue, 0.0f, dist);
    }


    /// <summary>
    ///     Lerps the lights intensity and range values according to the
    ///     currently observed target and the set ranges.
    /// </summary>
    private void UpdateManagedValues()
    {
        float currentLevel = GetCurrentLevel();

        // In the editor the lights are fetched on every update, so added or removed Light
        // components are picked up; in a player they are fetched once.
        if (Application.isEditor)
        {
            UpdateManagedLights();
        }
        else
        {
            if (managedLights == null)
            {
                UpdateManagedLights();
            }
        }

        if (manageRange)
        {
            float rangeDist = GetLevelValue(currentLevel, defaultRange,
                                            rangeBegin, rangeEnd);
            for (int i = 0; i < managedLights.Length; i++)
            {
                managedLights[i].range = rangeDist;
            }
        }

        if (manageIntensity)
        {
            float intensityDist = GetLevelValue(currentLevel, defaultIntensity,
                                                intensityBegin, intensityEnd);
            for (int i = 0; i < managedLights.Length; i++)
            {
                managedLights[i].intensity = intensityDist;
            }
        }

        if (deactivateAtRange)
        {
            // Lights stay on only while the level is strictly below deactivationRange; with the
            // default 55 they switch off at 55.
            bool isEnabled = deactivationRange > currentLevel;
            for (int i = 0; i < managedLights.Length; i++)
            {
                managedLights[i].enabled = isEnabled;
            }
        }
    }

    /// <summary>
    ///     Checks the observed target value and changes observers
    ///     settings accordingly.
    /// </summary>
    private void UpdateObservationType()
    {
        // All three flags are cleared first so that exactly one, the one for observTarget, ends up
        // set.
        bool tmp = false;
        ObserveRelativeDistance = tmp;
        ObserveLevelChange = tmp;
        ObserveAbsoluteDistance = tmp;

        switch (observTarget)
        {
            case ObserverTarget.CurrentLodLevel:
                ObserveLevelChange = true;
                break;
            case ObserverTarget.AbsoluteDistance:
                ObserveAbsoluteDistance = true;
                break;
            case ObserverTarget.RelativeDistance:
                ObserveRelativeDistance = true;
                break;
        }

        // Applies the values at once instead of waiting for the next change event.
        UpdateManagedValues();
    }

    #endregion

    /// <summary>
    /// Selects which value of the observed LOD object drives the lights and which change event
    /// triggers an update.
    /// </summary>
    public enum ObserverTarget
    {
        CurrentLodLevel,
        RelativeDistance,
        AbsoluteDistance
    }
}
