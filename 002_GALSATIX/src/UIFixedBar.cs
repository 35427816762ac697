/*
 * Shows the player's experience as one of maxIndex + 1 bar sprites and animates between them when
 * experience changes. init builds the names from namePrefix, mainui_top_exp01 to mainui_top_exp16
 * by default, and fetches the player model. OnEnable snaps the sprite to the current fraction
 * through ShowEXP and subscribes to attribute changes. A current-experience change runs
 * CalPlayerEXP, which sets targetIndex, and Update steps curIndex toward it one frame at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIFixedBar : MonoBehaviour, EventManager.EventProcessInterface
{
    protected UISprite mSprite;

    protected List<string> listNames;

    protected  int targetIndex;

    protected int curIndex;

    protected bool bStartAnim;

    protected int frames = 30;

    protected int maxIndex = 15;

    protected float fDelta;

    public string namePrefix = "mainui_top_exp";

    private PlayerAttriModel playerModel;
    private int curLevel;

    private float _value;

    private void Awake()
    {
        init();
    }

    private void Update()
    {
        if (!bStartAnim) return;

        fDelta += Time.deltaTime;

        // One step per 1/frames seconds, about 0.033 s at 30; leftover time carries over, but one
        // Update makes at most one step.
        float chageFPSTime = 1.0f / frames;
        if (chageFPSTime < fDelta)
        {
            fDelta = fDelta - chageFPSTime;

            if (curIndex < targetIndex)
            {
                curIndex++;
            }

            if (curIndex > targetIndex)
            {
                curIndex--;
            }

            // The remainder wraps a level-up target back to the start: going from 12 to 18 shows
            // 13, 14, 0, 1, 2, 3.
            int index = curIndex % maxIndex;

            if (curIndex == targetIndex)
            {
                bStartAnim = false;
                // At the target both indexes fold back below maxIndex, so 18 becomes 3 for the
                // next run.
                curIndex = curIndex % maxIndex;
                targetIndex = curIndex;
            }
          
            mSprite.spriteName = listNames[index];
            mSprite.MakePixelPerfect();
        }
    }

    private void OnEnable()
    {
        EventManager.RegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
        ShowEXP();
    }

    private void OnDisable()
    {
        EventManager.UnRegisterEvent(eEventDefine.EventType_PlayerAttributeChange, this);
    }


    public void ProcessEvent(eEventDefine evt, EventManager.EventParamInterface param)
    {
        if (evt != eEventDefine.EventType_PlayerAttributeChange)
        {
            return;
        }
        ChangeAttributeParam attribute = param as ChangeAttributeParam;
        if (attribute != null)
        {
            foreach (var item in attribute._listIndex)
            {
                if (item == EPlayerAttributeIndex.eAttribute_CurrentExp)
                {
                    CalPlayerEXP();
                }
            }
        }
    }

    void init()
    {
        if (mSprite != null)
        { 
            return;
        }

        curIndex = 0;
        targetIndex = 0;
        bStartAnim = false;
        listNames = new List<string>();
        mSprite = GetComponent<UISprite>();
        // i runs to maxIndex inclusive, so there are maxIndex + 1 names; Update's remainder
        // reaches only the first maxIndex of them, and the last is shown only through ShowEXP.
        for (int i = 0; i <= maxIndex; i++)
        {
            listNames.Add(namePrefix + (i+1).ToString("00"));
        }

        playerModel = ModelManager.GetModel<PlayerAttriModel>();
    }

    void CalPlayerEXP()
    {
        init();

        if (playerModel != null && playerModel.m_baseInfo!=null)
        {
            int iEXP = playerModel.m_baseInfo._iPlayerEXP;
            float fValue = 0;

            Table_ExpData exp = TableInit.Exp[playerModel.GetPlayerGrade()];

            if (exp != null)
            {
                // For example 600 of 1000 gives 0.6 and index (int)(0.6 * 15) = 9; with no table
                // row the fraction stays 0.
                fValue = (float)iEXP / exp.mExp;
            }

            _value = Mathf.Clamp(fValue, 0, 1);
            int index = (int)(_value * maxIndex);
            if (index != targetIndex)
            {
                targetIndex = index;
            }

            // curLevel is refreshed here on a level-up, so each level-up adds a single wrap.
            if (playerModel.GetPlayerGrade() > curLevel)
            {
                //跳级
                targetIndex += maxIndex;
                curLevel = playerModel.GetPlayerGrade();
            }
            bStartAnim = true;
        }
    }

    void ShowEXP()
    {
        init();

        if (playerModel != null && playerModel.m_baseInfo != null)
        {
            int iEXP = playerModel.m_baseInfo._iPlayerEXP;
            float fValue = 0;

            // Records the level so CalPlayerEXP can detect a later level-up.
            curLevel = playerModel.GetPlayerGrade();
           

            Table_ExpData exp = TableInit.Exp[playerModel.GetPlayerGrade()];

            if (exp != null)
            {
                fValue = (float)iEXP / exp.mExp;
            }

            _value = Mathf.Clamp(fValue, 0, 1);

            // Near-full rounds up: 0.995 would give (int)(14.925) = 14, but becomes 1 and frame
            // 15.
            if (_value > 0.99f)
            {
                _value = 1;
            }

            int index = (int)(_value * maxIndex);
            int newIndex = Mathf.Clamp(index, 0, maxIndex);
            // Only the sprite changes here; curIndex and targetIndex keep their old values, so the
            // next animation starts from them.
            mSprite.spriteName = listNames[newIndex];
            mSprite.MakePixelPerfect();
        }
    }
}
