/*
 * Eases the maximum speed of cars inside a trigger box toward a fraction of their m_MaxSpeed, and
 * restores it when they leave. OnTriggerEnter queues one entry per car that has the configured
 * tag, lap and trigger budget. Update advances the queue on every fifth frame. OnTriggerExit
 * resets the speed and adds the car to listRemove so that Update drops its pending entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AICarLimitSpeed : MonoBehaviour
{
    /// <summary>
    /// Zero or less accepts any lap; otherwise only cars whose character reports this lap index are
    /// limited.
    /// </summary>
    public int lapCount;
    /// <summary>
    /// Total entries allowed over this object's lifetime, with zero or less meaning unlimited;
    /// curTriggerCount is never reset here.
    /// </summary>
    public int triggerCount;
    public float speedRatio = 1f;
    public float animSpeed = 0.1f;
    public string Tag = "AI";
    BoxCollider boxCollider;
    int curTriggerCount = 0;
    List<CarPhysics> listRemove = new List<CarPhysics>();
    Queue<sLimitSpeed> sLimitSpeed = new Queue<sLimitSpeed>();

    void Start()
    {
        boxCollider = GetComponent<BoxCollider>();
        if (boxCollider == null)
        {
            Debug.LogError("未添加限速的触发器 ");
            return;
        }
        boxCollider.isTrigger = true;
    }

    void Update()
    {
        // Each step adds only that frame's deltaTime, though steps run every fifth frame: at 60
        // fps with animSpeed 0.1 a step adds about 0.0017, so a ramp takes about 600 steps,
        // roughly 3000 frames.
        if (Time.frameCount % 5 != 0)
        {
            return;
        }
        if (sLimitSpeed.Count <= 0)
        {
            if (listRemove.Count > 0)
            {
                listRemove.Clear();
            }
            return;
        }
        // The count is taken first because unfinished entries are re-enqueued inside the loop, so
        // each entry is visited once per pass.
        int count = sLimitSpeed.Count;
        for (int i = 0; i < count; i++)
        {
            sLimitSpeed slimit = sLimitSpeed.Dequeue();
            if (listRemove.Contains(slimit.car))
            {
                continue;
            }
            // IsFinish changes the local struct copy, so the re-enqueued value carries the
            // advanced time.
            if (!slimit.IsFinish(animSpeed))
            {
                sLimitSpeed.Enqueue(slimit);
            }
        }
        listRemove.Clear();
    }

    /// <summary>
    /// Cars currently inside the trigger; this blocks a second queued entry for a car that is
    /// already being limited.
    /// </summary>
    List<CarPhysics> list = new List<CarPhysics>();

    public void OnTriggerEnter(Collider other)
    {
        CarPhysics carPhy = NGUITools.FindInParents<CarPhysics>(other.gameObject);
        if (carPhy != null && !carPhy.tag.Equals(Tag))
        {
            return;
        }
        if (carPhy == null)
        {
            return;
        }
        if (list.Contains(carPhy))
        {
            return;
        }
        if (carPhy.GetCarCharacter() == null)
        {
            return;
        }
        if (lapCount > 0 && carPhy.GetCarCharacter().GetLapIndex() != lapCount)
        {
            return;
        }
        if (triggerCount > 0 && curTriggerCount >= triggerCount)
        {
            return;
        }
        curTriggerCount++;
        sLimitSpeed slimit = new sLimitSpeed();
        slimit.car = carPhy;
        slimit.isLimit = true;
        // The target is fixed when the car enters, e.g. m_MaxSpeed 200 with speedRatio 0.6 gives
        // 120.
        slimit.target = carPhy.m_MaxSpeed * this.speedRatio;
        slimit.time = 0f;
        sLimitSpeed.Enqueue(slimit);
        list.Add(carPhy);
    }

    IEnumerator LimitSpeed(CarPhysics carPhy, float max, float target)
    {
        float time = 0f;
        while (time < 1f)
        {
            time += Time.deltaTime * animSpeed;
            float cur = Mathf.Lerp(max, target, time);
            carPhy.SetMaxSpeed(cur);
            yield return new WaitForEndOfFrame();
        }
        carPhy.isStartLimitSpeed = true;
    }

    public void OnTriggerExit(Collider other)
    {
        CarPhysics carPhy = NGUITools.FindInParents<CarPhysics>(other.gameObject);
        if (carPhy != null && !carPhy.tag.Equals(Tag))
        {
            return;
        }
        if (carPhy == null)
        {
            return;
        }
        // The queued entry is not removed here; listRemove lets the next processed Update discard
        // it before it can lower the speed again.
        carPhy.isStartLimitSpeed = false;
        carPhy.SetMaxSpeed(carPhy.m_MaxSpeed);
        list.Remove(carPhy);
        listRemove.Add(carPhy);
    }
}

public struct sLimitSpeed
{
    public CarPhysics car;
    public float target;
    public float time;
    public bool isLimit;

    public bool IsFinish(float speed)
    {
        time += Time.deltaTime * speed;
        car.SetMaxSpeed(Mathf.Lerp(car.m_MaxSpeed, target, time));
        if (time >= 1f)
        {
            return true;
        }
        return false;
    }
}
