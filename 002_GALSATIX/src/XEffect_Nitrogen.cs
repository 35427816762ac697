/*
 * Animates a nitrogen flame by growing and shrinking it along its local y axis while fading its
 * tint between level colours. OnAwake gives the flame and glow renderers their own material
 * copies, so changes affect only this instance, and starts the flame at zero height. Play on an
 * inactive object activates it and PlayEffect starts a grow. Stop calls CloseEffect, which starts
 * a shrink; because bBaseClose is false the object stays active until the shrink reaches zero and
 * ScaleAnimTween deactivates it. SetNitrogenColor and RePlayEffect start a colour fade that
 * ColorAnim runs each frame.
 */
using UnityEngine;

public class XEffect_Nitrogen : XEffectObject
{
    Color targetColor;
    bool bOpenColorAnim = false;
    float fcolorTime;

    /// <summary>
    /// 切换氮气特效颜色
    /// </summary>
    /// <param name="level"></param>
    public void SetNitrogenColor(int level)
    {
        // A repeated level is ignored. Level 1 is only cached, with no fade; level n fades to
        // colour index n-1, so level 3 fades to GetNitrogenColorByLevel(2).
        if (icacheLevel == level)
        {
            return;
        }
        icacheLevel = level;
        if (level == 1)
        {
            return;
        }
        targetColor = GlobalUI.GetNitrogenColorByLevel(level - 1);
        fcolorTime = 0;
        bOpenColorAnim = true;
    }

    int icacheLevel = 0;



    bool bStart = false;
    float fTimer = 0;
    float fScaleSpeed = 0;
    MeshRenderer _flameMeshRender;
    Material _flameMaterial;
    MeshRenderer _glowMeshRenderer;
    Material _glowMateral;
    protected override void OnAwake()
    {
        _flameMeshRender = mTransform.Find("flame/flame_flame_LOD1").GetComponent<MeshRenderer>();
        _glowMeshRenderer = mTransform.Find("glow/glow_glow_LOD1").GetComponent<MeshRenderer>();
        _flameMaterial = new Material(_flameMeshRender.material);
        _flameMeshRender.material = _flameMaterial;
        _glowMateral = new Material(_glowMeshRenderer.material);
        _glowMeshRenderer.material = _glowMateral;
        _flameMaterial.SetFloat("density", 0);
        bBaseClose = false;
        mTransform.localScale = new Vector3(1, 0, 1);
    }

    protected override void PlayEffect()
    {
        bStart = true;
        fScaleSpeed = 1;
        // On a fresh play the tint snaps to the level-0 colour without a fade.
        Color c = GlobalUI.GetNitrogenColorByLevel(0);
        _flameMaterial.SetColor("TintColor", c);
        _glowMateral.SetColor("TintColor", c);
    }

    protected override void CloseEffect()
    {
        bStart = true;
        fScaleSpeed = -1f;
    }

    protected override void RePlayEffect()
    {
        // This does not set bStart, so it reverses a shrink still in progress but leaves a
        // finished grow alone; the tint fades back to the level-0 colour.
        fScaleSpeed = 1f;

        targetColor = GlobalUI.GetNitrogenColorByLevel(0);
        fcolorTime = 0;
        bOpenColorAnim = true;
    }
    private void Update()
    {
        ColorAnim();
        ScaleAnimTween();
    }
    private void ColorAnim()
    {
        if (!bOpenColorAnim)
        {
            return;
        }
        // The lerp starts from the colour read back this frame, so the blend speeds up toward the
        // target; once fcolorTime reaches 1, about one second in, the target is set exactly.
        fcolorTime += Time.deltaTime * 1f;

        Color c = _flameMaterial.GetColor("TintColor");
        Color fadeColor = Color.Lerp(c, targetColor, fcolorTime);
        _flameMaterial.SetColor("TintColor", fadeColor);
        _glowMateral.SetColor("TintColor", fadeColor);
        if (fcolorTime >= 1)
        {
            fcolorTime = 0f;
            bOpenColorAnim = false;
            _flameMaterial.SetColor("TintColor", targetColor);
            _glowMateral.SetColor("TintColor", targetColor);
        }
    }

    void ScaleAnimTween()
    {
        if (!bStart)
        {
            return;
        }
        // The speed is +1 or -1, so a full grow from 0 or a shrink from 1 takes about one second.
        // Past 1 the value is clamped and the tween stops; below 0 it is zeroed and the object is
        // deactivated.
        fTimer += Time.deltaTime * fScaleSpeed;
        _flameMaterial.SetFloat("density", fTimer);
        mTransform.localScale = new Vector3(1, fTimer, 1);

      
        if (fTimer > 1)
        {
            fTimer = Mathf.Clamp01(fTimer);
            _flameMaterial.SetFloat("density", fTimer);
            mTransform.localScale = new Vector3(1, fTimer, 1);
            bStart = false;
        }
        else if (fTimer < 0)
        {
            fTimer = 0f;
            _flameMaterial.SetFloat("density", fTimer);
            mTransform.localScale = new Vector3(1, fTimer, 1);
            bStart = false;

            // The cached level is reset so the next SetNitrogenColor call is not skipped as a
            // repeat.
            icacheLevel = 0;

            mGameObject.SetActive(false);
        }
    }

    private void PlayNitrogen()
    {
        fTimer += Time.unscaledDeltaTime * 1f;
        
        if (fTimer > 1)
        {
            fTimer = Mathf.Clamp01(fTimer);
            _flameMaterial.SetFloat("density", fTimer);
            mTransform.localScale = new Vector3(1, fTimer, 1);
            bStart = false;
            return;
        }
        _flameMaterial.SetFloat("density", fTimer);
        mTransform.localScale = new Vector3(1, fTimer, 1);
    }
    private void StopNitrogen()
    {

        fTimer -= Time.unscaledDeltaTime * 1f;
       
        if (fTimer < 0)
        {
            fTimer = 0f;
            _flameMaterial.SetFloat("density", fTimer);
            mTransform.localScale = new Vector3(1, fTimer, 1);
            bStart = false;

            icacheLevel = 0;

            mGameObject.SetActive(false);
            return;
        }
        _flameMaterial.SetFloat("density", fTimer);
        mTransform.localScale = new Vector3(1, fTimer, 1);
    }
}
