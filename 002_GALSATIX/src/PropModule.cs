/*
 * A pickup that gives a car nitro when its collider enters the trigger, using the SceneProp table
 * row for mItemId. It plays sound and effects, then destroys itself or schedules ReleaseProp to
 * show its meshes again. bUsed blocks further pickups until that release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GALSATIX;
using Resource;

public class PropModule : MonoBehaviour 
{
	public int mItemId;
	bool bUsed = false;
	protected int iAutoRelayNum = 0;
	private MeshRenderer[] arrMeshRenderer;

	public void Init(int itemId)
	{
		bUsed= false;
		mItemId = itemId;
	}

	void Awake()
	{
		arrMeshRenderer = GetComponentsInChildren<MeshRenderer>();
	}

	void OnTriggerEnter( Collider other )
	{
        if (!enabled)
            return;
        StartCoroutine ( UseProp(other) );
	}
		
	protected IEnumerator UseProp(Collider other)
	{
		if ( bUsed )
			yield break ;

		// Only colliders whose root object carries CarPhysics count; any other trigger is ignored.
		CarPhysics car = other.transform.root.GetComponent<CarPhysics>();
		if ( car == null )
			yield break ;

        GALSATIXRacerSetup setup = other.transform.root.GetComponent<GALSATIXRacerSetup>();
        if (null != setup && null != setup.CarFMS)
             setup.CarFMS.DistributeMessage(eFMSMessageID.NitroUsed, false, setup.gameObject);

		// Set before the first yield, so a second trigger in the same frame stops at the bUsed
		// check.
		bUsed = true;
		HideMesh();

		Table_SceneProp prop = TableInit.SceneProp[mItemId];
		if( prop == null ) yield break ;
		PlayNitroSound(prop,car);
		car.GetCarCharacter()._carControl.AddNitrogen(prop.iPropNum);

        // The pickup effect plays one frame after the nitro is added.
        yield return null;
        car.getCarControl()._effectManager.Play(ECarEffect.Car_danqixiaoguo);

        if (!prop.bAutoReply)
		{
			Destroy(gameObject);
			
			yield break ;
		}

		// Example: 0 times means it respawns forever; 3 means the first two pickups respawn and
		// the third destroys the prop.
		if( prop.iAutoRelayTimes <= 0)
		{
			Invoke( "ReleaseProp", prop.fAutoRelayNeedTime );
			yield break ;
		}

		iAutoRelayNum++;
		if (iAutoRelayNum < prop.iAutoRelayTimes)
		{
			Invoke( "ReleaseProp", prop.fAutoRelayNeedTime );
			yield break ;
		}

		Invoke( "ReleaseProp", prop.fAutoRelayNeedTime );
		Destroy(gameObject);
	}

	void PlayNitroSound(Table_SceneProp prop,CarPhysics car)
	{
		// Only non-AI cars get sound and nitro state, and only the local car a passive skill event;
		// prop 102 counts as the yellow bottle, any other as blue.
		if( !car.GetCarCharacter().IsAICar() )
		{
			if(prop.iTableId == 102)
			{
				Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.shiquN20yellow);
				car.GetCarCharacter().SetNitro(false);
				
				if(car.GetCarCharacter().IsMyself() && ! car.GetCarCharacter().bEndGame)
					EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new  SoundTriggerParam ("拾取黄色氮气瓶",7, true));
			}
			else
			{
				Singleton<SoundManager>.Instance.PlaySoundSfx(SoundManager.shiquN20blue);
				car.GetCarCharacter().SetNitro(true);
				
				if(car.GetCarCharacter().IsMyself() && ! car.GetCarCharacter().bEndGame)
					EventManager.PostEvent(eEventDefine.EventType_TriggerSoundEffect, new  SoundTriggerParam ("拾取蓝色氮气瓶",6, true));
			}
			if(car.GetCarCharacter().IsMyself())
			{
				GALSATIXPassiveSkillEvent psSkillEvent = new GALSATIXPassiveSkillEvent(ePassiveSkillKeyEvent.TriggerNitro,RacingManager.Instance.PlayerCharacter);
				// The passive-skill event carries the amount of nitro the prop gave.
				psSkillEvent.fParamValue = prop.iPropNum;
				EventManager.PostEvent( eEventDefine.EventType_PassiiveSkillKey, psSkillEvent );
			}
		}
	}

	private void HideMesh()
	{
		for (int i = 0, cnt = arrMeshRenderer.Length; i < cnt; ++i)
        {
            arrMeshRenderer[i].enabled = false;
        }

	}

    void ShowMesh()
    {
        for (int i = 0, cnt = arrMeshRenderer.Length; i < cnt; ++i)
        {
            arrMeshRenderer[i].enabled = true;
        }
    }

    /// <summary>
    /// Invoked by name after fAutoRelayNeedTime seconds to make the prop visible and usable again.
    /// </summary>
    void ReleaseProp()
	{
		ShowMesh();
		bUsed = false;
	}
}
