/*
 * Base class for the right-hand pages of the player info panel. Show only activates the page's
 * GameObject; subclasses override Show and call this first.
 */
using UnityEngine;

public class UIPlayerInfoRightBase : ComponentBase {

	public UIPlayerInfoRightBase(Transform tranf):base(tranf){
	}

	#region method
	protected override void OnInit(){
	}

	public override void ClearDataComponent () {
		base.ClearDataComponent ();
	}

	public virtual void Show(PlayerBaseInfo info,EPlayerInfoType eplayerType){
		UIUtils.SetActive(gameObject,true);
	}
	#endregion
}
