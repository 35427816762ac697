/*
 * Emits smoke at each grounded wheel's contact point while started, with the particle start speed
 * scaled by the car's current speed. Play activates the object and starts every child particle
 * system. Stop only halts the systems and leaves the object active. OnAwake halts them at once.
 */
using UnityEngine;
using garmelin;


public class XEffect_Smoke : XEffectObject
{

    private ParticleSystem[] _mParticleSystem;
    private Suspension[] _mWheelArray;
    private bool _bStart = false;
    public float startSpeed = 0.05f;
    public int emitSize = 10;
    protected override void OnAwake()
    {
        base.OnAwake();

        _mParticleSystem = GetComponentsInChildren<ParticleSystem>();
        CloseEffect();

    }

    protected override void PlayEffect()
    {
        base.PlayEffect();
        _bStart = true;

        foreach (ParticleSystem p in _mParticleSystem)
        {
            p.Play(true);
        }
    }
    protected override void CloseEffect()
    {
        base.CloseEffect();
        _bStart = false;
        foreach (ParticleSystem p in _mParticleSystem)
        {
            p.Stop(true);
        }
    }



    public override void Play()
    {
        // This runs PlayEffect on every call, even on an active object, and does nothing before
        // Awake has cached the object.
        if (mGameObject == null) return;
        if (mGameObject.activeSelf == false)
        {
            mGameObject.SetActive(true);
        }
        PlayEffect();
    }
    public override void Stop()
    {
        if (mGameObject == null) return;
        if (mGameObject.activeSelf==false) return;
        CloseEffect();
    }
    void Update()
    {
        if (!_bStart)
        {
            return;
        }
        if (mCarControl == null)
        {
            return;
        }
        if (_mWheelArray == null)
        {
            _mWheelArray = mCarControl.GetRenderCar()._carPhysics.GetWheelsInfo();
        }
        if (mCarControl._eCarState != CarControl.eCarState.normal)
        {
            return;
        }

        foreach (ParticleSystem p in _mParticleSystem)
        {
            // For example, a SpeedCurrent of 100 times 0.05 gives a start speed of 5.
            p.startSpeed = (float)mCarControl.GetRenderCar()._carPhysics.SpeedCurrent * startSpeed;
        }

        foreach (ParticleSystem p in _mParticleSystem)
        {
            // Four wheels are read. Each system jumps to every grounded wheel in turn and emits
            // there, so 3 grounded wheels with emitSize 10 give 30 particles per system per frame.
            for (int j = 0; j < 4; j++)
            {
                if (_mWheelArray[j].isGrounded)
                {
                    p.transform.position = _mWheelArray[j].contactPoint;
                    p.Emit(emitSize);
                }
            }
            var em = p.emission;
            // Emission is turned off so that only these manual bursts produce particles.
            em.enabled = false;
        }
    }
 }
