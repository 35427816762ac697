/*
 * Shows a loading or tip frame and counts overlapping open requests in Times. OnShow adjusts the
 * count: a call made while UIPublicManager.isShowLoading is false acts as a release and closes the
 * dialog once the count reaches zero. Otherwise OnShow sets the label text and how input is
 * blocked. On the first request, PlayOpenTween keeps the frame hidden for the NetLastTime constant
 * through a coroutine. Later requests show it at once. OnHide stops that coroutine, and OnDisable
 * sets the count back to zero.
 */
using System.Collections;
using UnityEngine;
public class UITipFrame : UITipBase
{
	private GameObject obj_frame;

	private GameObject obj_Loading;

	private UILabel label_content;

	private UISprite icon_bg;

	private float fTime;

	private float fOpenTime;

	public int Times;

	private int maxNetTime;

	private Coroutine coroutine;

	protected override void CreateComponent()
	{
		base.CreateComponent();
		this.obj_frame = UIUtils.FindGameObectByChild(this.mTransform, "frame");
		this.obj_Loading = UIUtils.FindGameObectByChild(this.mTransform, "frame/load/Loading");
		this.label_content = UIUtils.FindComponentByChild<UILabel>(this.mTransform, "frame/label_content");
		this.icon_bg = UIUtils.FindComponentByChild<UISprite>(this.mTransform, "background");
		// Delay in seconds before the first request's frame appears; zero or less shows it at once
		// through PlayTT.
		this.fTime = TableInit.ConstantData.GetFloatConstantById(EConstant_ID.NetLastTime);
		this.maxNetTime = TableInit.ConstantData.GetIntConstantById(EConstant_ID.MaxNetTime);
		UIUtils.SetActive(this.icon_bg, false);
	}

	protected override void OnShow(params object[] args)
	{
		// A release lowers the count, and the later increment restores it unless it hit zero, e.g.
		// 2 becomes 1 then 2 again, while 1 becomes 0 and closes the dialog.
		if (!UIPublicManager.isShowLoading)
		{
			this.Times--;
			if (this.Times <= 0)
			{
				UIPublicManager.CloseDialogLoading(true);
				return;
			}
		}
		this.Times++;
		this.fOpenTime = 0f;
		// Needs at least two arguments: a text key, which may be empty, and a boxed int collider
		// mode; any other boxed type fails the cast.
		if (args != null && args.Length > 1)
		{
			string text = args[0] as string;
			int colliderMode = (int)args[1];
			if (!string.IsNullOrEmpty(text))
			{
				UIUtils.SetText(this.label_content, text, new object[0]);
			}
			else if (Singleton<SceneManager>.Instance.InLoginScene)
			{
				UIUtils.SetText(this.label_content, "CommonText_login", new object[0]);
			}
			else
			{
				UIUtils.SetText(this.label_content, "CommonText_netConnecting", new object[0]);
			}
			// Mode 1 lets touches through, mode 2 blocks them and shows the background sprite, and
			// any other value only blocks.
			switch (colliderMode)
			{
			case 1:
				UIUtils.SetActive(this.objCollider, false);
				break;
			case 2:
				UIUtils.SetActive(this.objCollider, true);
				UIUtils.SetActive(this.icon_bg, true);
				break;
			default:
				UIUtils.SetActive(this.objCollider, true);
				break;
			}
			// The first request starts with the frame and black mask hidden so PlayOpenTween can
			// reveal the frame after the delay.
			if (this.Times < 2)
			{
				UIUtils.SetActive(this.obj_frame, false);
				UIUtils.SetActive(this.objBlackMask, false);
			}
		}
	}

	protected override void PlayOpenTween()
	{
		if (this.Times < 2)
		{
			if (this.fTime > 0f)
			{
				this.coroutine = CoroutineManager.StartCoroutine(this.ShowUI());
			}
			else
			{
				this.PlayTT();
			}
		}
		else
		{
			UIUtils.SetActive(this.obj_frame, true);
		}
	}

	protected override void OnHide()
	{
		base.OnHide();
		UIUtils.SetActive(this.obj_frame, false);
		// Stopping the pending delay keeps PlayTT from showing the frame after the dialog is
		// already hidden.
		if (this.coroutine != null)
		{
			CoroutineManager.StopCoroutine(this.coroutine);
			this.coroutine = null;
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		this.Times = 0;
		UIUtils.SetActive(this.icon_bg, false);
	}

	protected override void OnClicked(GameObject go)
	{
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();
		this.fOpenTime += Time.deltaTime;
	}

	private IEnumerator ShowUI()
	{
		yield return new WaitForSeconds(this.fTime);
		this.PlayTT();
		yield break;
	}

	private void PlayTT()
	{
		// The frame and open tween are played only when IsInitDont is true.
		if (this.IsInitDont)
		{
			UIUtils.SetActive(this.obj_frame, true);
			base.PlayOpenTween();
		}
	}
}
