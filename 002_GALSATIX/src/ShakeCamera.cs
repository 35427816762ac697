/*
 * Shakes the GameObject's transform for a set time, then puts it back where it was before the
 * shake began. Each axis has an offset that moves back and forth between plus and minus a swing
 * amplitude. Shake picks the parameters and arms the state. PlayShake advances it once per frame,
 * reached from Update outside gameplay or from DoUpdate. m_isShaking gates both paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShakeCamera : MonoBehaviour {

    private float m_animStartTime;
    private float m_ainmLength;
    private bool m_isShaking;
    private Vector3 m_startPos;
    private float xDelta, yDelta, zDelta;
    private float xSpeed, ySpeed, zSpeed;
    public Table_CameraAnim cameraAnim;
    /// <summary>
    /// Shake looks parameters up here by Id; when an Id has no entry, the last used cameraAnim
    /// stays in effect.
    /// </summary>
    private Dictionary<int, Table_CameraAnim> dicData = new Dictionary<int, Table_CameraAnim>();

    void Awake()
    {

        // Gives cameraAnim values up front, so a Shake whose Id is not in dicData still has
        // parameters to read.
        Table_CameraAnim cameraData = new Table_CameraAnim();
        cameraData.xSwing = 0.1f;
        cameraData.xRate = 1.0f;
        cameraData.ySwing = 0.1f;
        cameraData.yRate = 1.0f;
        cameraData.duration = 0.1f;

        cameraAnim = cameraData;
    }

    public void Shake(int Id)
    {
        if (dicData.ContainsKey(Id))
        {
            cameraAnim = dicData[Id];
        }
        m_animStartTime = Time.time;
        m_ainmLength = cameraAnim.duration;
        xDelta = yDelta = zDelta = 0;
        // Only the first shake records the resting position. A Shake during a running one restarts
        // the timer but still ends at the original spot.
        if (!m_isShaking)
            m_startPos = transform.position;
        // Speed is four swings per unit of rate per second, so the offset goes 0 to +swing to 0 to
        // -swing to 0 in 1/rate seconds. Swing 0.1 and rate 1 give 0.4 units per second and one
        // cycle per second.
        xSpeed = cameraAnim.xRate * 4 * cameraAnim.xSwing;
        ySpeed = cameraAnim.yRate * 4 * cameraAnim.ySwing;
        zSpeed = cameraAnim.zRate * 4 * cameraAnim.zSwing;
        m_isShaking = true;
    }

	void Update () {

        // While InGame is set, frames do not advance the shake here; only DoUpdate does.
        if (SceneManager.Instance.InGame)
            return;

        if (!m_isShaking)
            return;

        PlayShake();
	}

    public void DoUpdate()
    {
        if (m_isShaking)
            PlayShake();
    }

    private void PlayShake()
    {
        if (Time.time - m_animStartTime > m_ainmLength)
        {
            m_isShaking = false;
            xDelta = yDelta = zDelta = 0;
            // Ends by returning to the position before the shake.
            transform.position = m_startPos;
            return;
        }
        xDelta = xSpeed * Time.deltaTime + xDelta;
        yDelta = ySpeed * Time.deltaTime + yDelta;
        zDelta = zSpeed * Time.deltaTime + zDelta;

        // Reflects an overshoot back inside the range and reverses direction. With swing 0.1, a
        // delta of 0.13 becomes 0.07 and the speed flips. The loop repeats when a long frame
        // overshoots by more than the full range: 0.35 goes to -0.15, then to -0.05.
        while (Mathf.Abs(xDelta) > cameraAnim.xSwing)
        {
            if (xDelta > 0)
            {
                xDelta = cameraAnim.xSwing * 2 - xDelta;
            }
            else
            {
                xDelta = -cameraAnim.xSwing * 2 - xDelta;
            }
            xSpeed = -xSpeed;
        }
        while (Mathf.Abs(yDelta) > cameraAnim.ySwing)
        {
            if (yDelta > 0)
            {
                yDelta = cameraAnim.ySwing * 2 - yDelta;
            }
            else
            {
                yDelta = -cameraAnim.ySwing * 2 - yDelta;
            }
            ySpeed = -ySpeed;
        }
        while (Mathf.Abs(zDelta) > cameraAnim.zSwing)
        {
            if (zDelta > 0)
            {
                zDelta = cameraAnim.zSwing * 2 - zDelta;
            }
            else
            {
                zDelta = -cameraAnim.zSwing * 2 - zDelta;
            }
            zSpeed = -zSpeed;
        }
        // Moves by the current offset in local space, on top of the previous frame's position; the
        // end of the shake snaps back to m_startPos.
        transform.Translate(new Vector3(xDelta, yDelta, zDelta), Space.Self);
    }
}
