/*
 * Turns this box collider into a colour-grading volume for any collider that carries an
 * AmplifyColorTriggerProxy. On entry and exit it registers with the proxy's owner effect through
 * EnterVolume and ExitVolume, but only when that effect uses volumes and its mask includes this
 * object's layer. With autoDamp on, entry saves the effect's two LUTs and swaps this volume's LUT
 * in. Update then raises BlendAmount each frame until the fade ends, and ExitFromBox puts the
 * saved LUTs back. A perfect-nitro state on the player's car blocks entry and cuts the fade short.
 */
using UnityEngine;



[RequireComponent( typeof( BoxCollider ) )]
[AddComponentMenu( "Image Effects/Amplify Color Volume" )]
public class AmplifyColorVolume : AmplifyColorVolumeBase
{
	public bool autoDamp = false;

	private bool _isDamping = false;
	private AmplifyColorBase _effectColor = null;
	private Texture _oldLut = null;
	private Texture _oldToLut = null;

	public float _dampSpeed = 0.3f;

	void OnTriggerEnter( Collider other )
	{
		if( IsPlayingPerfectNitro() == true )
		{
			return;
		}

		AmplifyColorTriggerProxy proxy = other.GetComponent<AmplifyColorTriggerProxy>();
		// The mask needs this volume's layer bit set: for layer 8 that is 1 << 8 = 256.
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( ( int )proxy.OwnerEffect.VolumeCollisionMask & ( 1 << this.gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.EnterVolume( this );
			if( autoDamp == true )
			{
				_effectColor = proxy.OwnerEffect;
				// Both LUTs are saved before being overwritten so that ExitFromBox can restore
				// them.
				_oldLut = _effectColor.LutTexture;
				_oldToLut = _effectColor.LutBlendTexture;
				_effectColor.LutTexture = this.LutTexture;
				_effectColor.LutBlendTexture = _oldLut;

				_isDamping = true;
			}
		}
	}

	void OnTriggerExit( Collider other )
	{
		AmplifyColorTriggerProxy proxy = other.GetComponent<AmplifyColorTriggerProxy>();
		if( proxy != null && proxy.OwnerEffect.UseVolumes && ( ( int )proxy.OwnerEffect.VolumeCollisionMask & ( 1 << this.gameObject.layer ) ) != 0 )
		{
			proxy.OwnerEffect.ExitVolume( this );
			if( autoDamp == true )
			{
				ExitFromBox();
				proxy.OwnerEffect.BlendAmount = 0.0f;
			}
		}
	}

	void Update()
	{
		if( autoDamp == true && _isDamping == true && null != _effectColor )
		{
			CheckNitroState();

			// At the default speed of 0.3 per second, a fade from 0 passes 0.99 after about 3.3
			// seconds.
			float blendAmount = _effectColor.BlendAmount + _dampSpeed * Time.deltaTime;

			blendAmount = Mathf.Min( blendAmount, 1.0f );

			// Past 0.99 the fade counts as finished, so the saved LUTs return and the blend resets
			// to 0.
			if( blendAmount > 0.99f )
			{
				ExitFromBox();
				_effectColor.BlendAmount = 0.0f;
			}
			else
			{
				_effectColor.BlendAmount = blendAmount;
			}
		}
	}

	private void ExitFromBox()
	{
		// Skips the restore when no entry has saved an effect, for example on an exit before any
		// autoDamp entry.
		if( null != _effectColor )
		{
			_effectColor.LutTexture = _oldLut;
			_effectColor.LutBlendTexture = _oldToLut;
			_isDamping = false;
		}
	}

	private void CheckNitroState()
	{
		if( IsPlayingPerfectNitro() == true && autoDamp == true )
		{
			ExitFromBox();
		}
	}

	private bool IsPlayingPerfectNitro()
	{
		SceneObjManagerModel model = ModelManager.GetModel<SceneObjManagerModel>();
		if( model != null && model._MySelf != null && model._MySelf._carControl != null && model._MySelf._carControl.IsPlayingPerfectNitro == true )
		{
			return true;
		}
		return false;
	}
}
