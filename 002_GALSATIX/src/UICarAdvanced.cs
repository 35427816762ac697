/*
 * Plays the reveal of a car that was just obtained or advanced, then shows its info and score
 * gain. OnShow reads the car, a new-car flag and, for an existing car, its previous score. It
 * hides the info frame, bottom bar, next button and skip label, then asks CarManager to switch to
 * the car and play its showcase. When the showcase ends, onFinish reveals the frame, fills the car
 * and attribute views, runs the guide checks and counts the score up from the old value to the new
 * one. Hiding the panel mid-showcase makes CarManager finish it, and isNewCarAnim and isCloseAnim
 * together tell onFinish to skip the reveal in that case.
 */
using System;
using UnityEngine;

public class UICarAdvanced : UIBase
{
	// 车辆信息
	private UICurrentCarInfo carInfo;

	// 车辆属性信息
	private UICarAttriInfo attrInfo;

	// UI 框
	private GameObject obj_frame;

	// 跳过按钮
	private UILabel label_skip;

	// 下方
	private GameObject obj_bottom;

	/// <summary>
	/// Collider of the next button; disabled in OnShow and enabled again only in onFinish, so the
	/// player cannot leave before the showcase ends.
	/// </summary>
	private BoxCollider collider1;

	// 进阶前的
	private GameObject obj_anim;
	private UILabel label_pref;
	private UILabel label_anim;


	/// <summary>
	/// Read from args only when bNewCar is false; for a new car it keeps whatever value it already
	/// holds.
	/// </summary>
	private int iPreCarPref = 0;			// 原始车的 等级分
	private CarItem carItem;				// 展示 car


	private bool bNewCar = false;			// 是否是新车

	private int limitQulity;

	/// <summary>
	/// True from OnShow until onFinish runs; OnHide reads it to know whether the showcase is still
	/// playing.
	/// </summary>
	private bool isNewCarAnim = false;

	/// <summary>
	/// Set by OnHide just before it forces CarManager.Finish, so the next onFinish call only clears
	/// the flags and returns instead of revealing the frame on a hidden panel.
	/// </summary>
	private bool isCloseAnim = false;

	public override void ClearUIData()
	{
		base.ClearUIData();
		if(carInfo != null)
		{
			carInfo.ClearDataComponent();
		}

        carInfo = null;
	}


	#region UI 基础函数

	protected override void CreateComponent()
	{
        GarageShowType = EGarageShowType.EGarageShowType_EnterShow;

        carInfo = new UICurrentCarInfo(UIUtils.FindComponentByChild<Transform>(transform, "adapter/righttop"));
        attrInfo = new UICarAttriInfo(UIUtils.FindComponentByChild<Transform>(transform, "adapter/righttop/frame/attri"));
		obj_frame = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame");
		obj_bottom = UIUtils.FindGameObectByChild(transform, "adapter/rightbottom");

		label_skip = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/righttop/Btn_Skip");

		collider1 = UIUtils.FindComponentByChild<BoxCollider>(transform, "adapter/right/Btn_next");


		obj_anim = UIUtils.FindGameObectByChild(transform, "adapter/righttop/frame/obj_anim");

		label_pref = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/righttop/frame/label_pref");
		label_anim = UIUtils.FindComponentByChild<UILabel>(transform, "adapter/righttop/frame/obj_anim/label_anim");

		limitQulity = TableInit.ConstantData.GetIntConstantById(EConstant_ID.IOSCommentCarLevel);
	}

	protected override void OnShow(params object[] args)
	{
        base.OnShow(args);

		// Argument layout: [0] is the CarItem, [1] the new-car flag, and [2] the previous score,
		// which is read only when the flag is false.
		carItem = args[0] as CarItem;

		bNewCar = (bool)args[1];

		if(bNewCar == false)
		{
			iPreCarPref = (int)args[2];
		}

		UIUtils.SetEnable(collider1, false);

		UIUtils.SetActive(label_skip, false);

		SetFrameState(false);

		// 计算属性相关数值
		carItem.CalculateAttribute();

		GUIManager.Instance.SetCur2Collider(true);

		isNewCarAnim = true;

		CarManager.Instance.SwitchingCarWithULongID(carItem.UniqueID, 0,  delegate (GameObject go)
		{
			CarManager.Instance.ShowNewCar(go, false, onFinish);

			// While the guide's car-advance flag is set, it is cleared and the skip label stays
			// hidden, so that one guided showcase cannot be skipped; on other shows the skip label
			// appears.
			if(GuideStatic._bPlayCarAdvance == true)
			{
				GuideStatic.SetPlayCarAdvance(false);
			}
			else
			{
				UIUtils.SetActive(label_skip, true);				
            }
			
			GUIManager.Instance.SetGuideCollider(true);
        });
    }

	protected override void OnClicked (GameObject go)
	{
		base.OnClicked (go);
		// Before leaving, on iPhone builds with review mode off and the button setting on, a car
		// whose tier is at or above the configured constant triggers a comment request.
		if(go.name == "Btn_next")
		{
			if(ConfigData.IOS_ShenHe == false && ConfigData.SetButton == true)
			{
				int level = carItem.GetItemBaseData()._iTire;
				if(Application.platform == RuntimePlatform.IPhonePlayer && level >= TableInit.ConstantData.GetIntConstantById(EConstant_ID.IOSCommentCarLevel) )
				{
					ControlManager.GetControl<PlayerAttriControl>().IOSComment("0");
				}
			}
			CarManager.Instance.ShowNormalGarage();

			UIWharfResultTen resultTenPanel = GUIManager.Instance.GetPanel<UIWharfResultTen>();
			if(resultTenPanel)
			{
				// Removing the ten-result panel from the stack before OnBack keeps going back from
				// landing on it.
				GUIManager.Instance.RemoveStack(resultTenPanel.GetType().Name);
			}

			GUIManager.Instance.OnBack();
		}
		else if(go.name == "Btn_Skip")
		{
			// isCloseAnim stays false on this path, so if onFinish follows it reveals the frame as
			// usual.
			CarManager.Instance.Finish();
		}
	}

	#endregion

	/// <summary>
	/// Does not call the base tween here; onFinish calls base.PlayOpenTween once the showcase is
	/// over.
	/// </summary>
	protected override void PlayOpenTween()
	{
		GUIManager.Instance.SetCurViewCollider(true);
	}

	protected override void OnOpenAnimFinish()
	{
		base.OnOpenAnimFinish();

		SoundManager.Instance.PlaySoundSfx(SoundManager.sfx_menu_combine);
	}

	#region 跳过

	protected override void OnHide ()
	{
		base.OnHide ();

		if(isNewCarAnim == true)
		{
			isCloseAnim = true;

			CarManager.Instance.Finish();
		}

		GlobalUI.CheckOpenTaskNotice();
	}

	#endregion 
	private void SetFrameState(bool state)
	{
		UIUtils.SetActive(obj_frame, state);

		UIUtils.SetActive(obj_bottom, state);
	}

	/// <summary>
	/// Shared end point of the showcase, whether it ran to completion, was skipped, or was cut
	/// short by OnHide.
	/// </summary>
	private void onFinish()
	{
		isNewCarAnim = false;

		if(isCloseAnim == true)
		{
			isCloseAnim = false;
			return;
		}

		UIUtils.SetEnable(collider1, true);

		UIUtils.SetActive(label_skip, false);

		SetFrameState(true);

		carInfo.Show(carItem);

		attrInfo.Show(carItem);

		GuideStatic.CallBackAfterSave();

		GuideStatic.checkOpenGuide();

		base.PlayOpenTween();

		ShowPrefAnim();
	}

	// 显示战力相关的
	private void ShowPrefAnim()
	{
		UIUtils.SetActive(obj_anim, true);

		int iCurCarPref = carItem.GetZHScorePoint();

		string str_label_anim = string.Empty;

		if(bNewCar == true)
		{
			// Example: a new car scoring 1200 shows "+ 1200"; an advanced car going from 900 to
			// 1200 shows "+ 300". The [ffae00]...[-] tags color the text.
			str_label_anim = string.Format("[ffae00]+ {0}[-]", iCurCarPref);
		}
		else
		{
			str_label_anim = string.Format("[ffae00]+ {0}[-]", iCurCarPref - iPreCarPref);
		}

		UIUtils.SetText(label_pref, "[ffae00]{0}[-]", iPreCarPref);
		UIUtils.SetText(label_anim, str_label_anim);

		UIPlayTween playtween = UIUtils.GetCustomComponent<UIPlayTween>(obj_anim);
		// After the tween ends, the score label counts up from iPreCarPref to the current score.
		playtween.AddFinish (delegate () 
		{
			StartCoroutine(UIAnimUtils.NumberAddAnim(iPreCarPref, iCurCarPref, delegate(int value, bool state)
			{
				UIUtils.SetText(label_pref, "[ffae00]{0}[-]", Convert.ToInt32(value));
			}));
		});

		playtween.Play(3, true);
	}
}
