/*
 * Switches car part renderers between detail levels by camera distance. carLOD groups parts by
 * type and picks a per-type distance table when each renderer is registered. Every updateInterval
 * seconds it asks each carPartLOD to enable only the renderer whose threshold exceeds the current
 * distance. When bManagerBycarLOD is false, it applies nManualLod once instead and then locks.
 * carPartLOD keeps parallel lists of renderers and thresholds in registration order.
 */
using System.Collections.Generic;
using UnityEngine;

public class carLOD
{
    /// <summary>
    /// Thresholds indexed by nLOD. Since every level is 200, a part shows level 0 within 200 units
    /// and nothing beyond that.
    /// </summary>
    public static float[] mCarBodyLODArray = new float[] {200f, 200f, 200f};
    public static float[] mCarTireLODArray = new float[] { 200f, 200f, 200f };
    public static float[] mCarGlassLODArray = new float[] { 200f, 200f, 200f };
    /// <summary>
    /// No distance is below -999, so distance updates never enable brake disk renderers.
    /// </summary>
    public static float[] mCarBreakDiskLODArray = new float[] { -999f, -999f };

    public int nManualLod = 0;
    private bool bLockManualLod = false;
    public bool mbVisible = true;

    public float updateInterval = 0.5F;
    private float timeleft = 0.5F;

    public bool bManagerBycarLOD = true;

    public Dictionary<eGameCarPartSubType, carPartLOD> mCarPartLOD = new Dictionary<eGameCarPartSubType,carPartLOD> ();

    /// <summary>
    /// Part types outside the switch are ignored. An nLOD past the table length throws, e.g. nLOD 2
    /// for a brake disk, whose table has 2 entries.
    /// </summary>
    public void AddCarPartIntoLOD(eGameCarPartSubType eCarPart, Transform sourceTR, Renderer mr, int nLOD ){
        float[] childLODArray = null;
        switch(eCarPart)
        {
            case eGameCarPartSubType.MainBody:
                childLODArray = mCarBodyLODArray;
                break;
            case eGameCarPartSubType.F_LWheel:
            case eGameCarPartSubType.F_RWheel:
            case eGameCarPartSubType.B_LWheel:
            case eGameCarPartSubType.B_RWheel:
                childLODArray = mCarTireLODArray;
                break;
            case eGameCarPartSubType.Glass:
                childLODArray = mCarGlassLODArray;
                break;
            case eGameCarPartSubType.F_LBreakDisk:
            case eGameCarPartSubType.F_RBreakDisk:
            case eGameCarPartSubType.B_LBreakDisk:
            case eGameCarPartSubType.B_RBreakDisk:
                childLODArray = mCarBreakDiskLODArray;
                break;
        }

        if(null == childLODArray)
        {
            return;
        }

        if (mCarPartLOD.ContainsKey(eCarPart))
        {
            // Renderers must be added in LOD order, because a renderer's position in carPartLOD's
            // list is its LOD index.
            mCarPartLOD[eCarPart].Add(sourceTR, mr, nLOD, childLODArray[nLOD]);
        }
        else
        {
            carPartLOD _carPartLOD = new carPartLOD();
            _carPartLOD.Add(sourceTR, mr, nLOD, childLODArray[nLOD]);
            mCarPartLOD.Add(eCarPart, _carPartLOD);
        }
    }

    public void Update(Transform eyeTR)
    {
        if (ConfigData.bMySelfIsOB) return;

        if (!bManagerBycarLOD)
        {
            // Nothing in this class clears the lock, so later changes to nManualLod are not
            // applied.
            if (bLockManualLod)
            {
                return;
            }
            bLockManualLod = true;

            foreach (KeyValuePair<eGameCarPartSubType, carPartLOD> _carPartLOD in mCarPartLOD)
            {
                _carPartLOD.Value.SetManualLOD(nManualLod, true);
            }
        }
        else
        {
            // Countdown shared by all parts; the first distance check happens updateInterval
            // seconds after creation.
            timeleft -= Time.deltaTime;
            if (timeleft <= 0.0)
            {
                foreach (KeyValuePair<eGameCarPartSubType, carPartLOD> _carPartLOD in mCarPartLOD)
                {
                    _carPartLOD.Value.UpdateLOD(eyeTR, mbVisible);
                }
                // Reset to the full interval, so any overshoot from the last frame is discarded.
                timeleft = updateInterval;
            }
        }
    }

    public void SetVisible(bool bVisible)
    {
        // The stored flag is also used by the next distance update, not only applied to the
        // current renderers.
        mbVisible = bVisible;
        foreach (KeyValuePair<eGameCarPartSubType, carPartLOD> _carPartLOD in mCarPartLOD)
        {
            _carPartLOD.Value.SetVisible(mbVisible);
        }
    }
}

public class carPartLOD
{
    private Transform transform;

    private List<Renderer> LodMeshRenderer = new List<Renderer>();       //车表现特征：从好到差, 竞速场景中车的MeshRenderer
    private List<float> MeshRendererDistance = new List<float>();        // 坐标是一一对应的

    private float mCurrDistance = 0f;     //摄像机跟车的距离
    private int mCurrLOD = -1;              //车处在的哪个精度

    public carPartLOD() { }

    public void Add(Transform sourceTR, Renderer mr, int nLOD, float nLODDistance )
    {
        var mmr = mr as MeshRenderer;
        if (mmr != null)
        {
            mmr.motionVectors = false;
            mmr.receiveShadows = false;
            mmr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        }

        this.LodMeshRenderer.Add(mr);
        this.MeshRendererDistance.Add(nLODDistance);

        // Each Add overwrites this, so distance is measured from the last registered transform.
        this.transform = sourceTR;
    }

    public void SetVisible(bool bVisible)
    {
        // A no-op until a LOD has been chosen.
        if (mCurrLOD == -1)
            return;

        this.LodMeshRenderer[mCurrLOD].enabled = bVisible;
    }

    /// <summary>
    /// Picks the first LOD whose distance is greater than the camera distance. If the camera is
    /// farther than every threshold, the index stays at -1 and all renderers are turned off.
    /// The chosen LOD's renderer is shown only while the car is visible.
    /// </summary>
    public void UpdateLOD (Transform eyeTR, bool bVisible){
        if (null == eyeTR || null == transform)
            return;

        mCurrDistance = Vector3.Distance(transform.position, eyeTR.position);
        for (int i = 0; i < MeshRendererDistance.Count; i++)
        {
            if (mCurrDistance < MeshRendererDistance[i])
            {
                mCurrLOD = i;
                break;
            }
            mCurrLOD = -1;
        }

        foreach (Renderer renderer in LodMeshRenderer)
        {
            renderer.enabled = false;
        }

        if (mCurrLOD != -1)
        {
            this.LodMeshRenderer[mCurrLOD].enabled = bVisible;
        }
    }

    /// <summary>
    /// All renderers are switched off before the chosen one is set; an nLOD out of range throws
    /// only after that.
    /// </summary>
    public void SetManualLOD(int nLOD, bool bVisible)
    {
        foreach (Renderer renderer in LodMeshRenderer)
        {
            renderer.enabled = false;
        }

        this.mCurrLOD = nLOD;
        if(this.LodMeshRenderer[nLOD].enabled != bVisible){
            this.LodMeshRenderer[nLOD].enabled = bVisible;
        }
    }
}
