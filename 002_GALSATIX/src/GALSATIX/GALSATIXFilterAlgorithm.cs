/*
 * Smooths a float stream with a moving average over a window whose size is fixed at construction;
 * GALSATIXFilterAlgorithm has no members.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALSATIX
{
    public class GALSATIXFilterAlgorithm
    {
    }

    public class GALSATIXLowPassFilter
    {
        public List<float> SampleData;

        public int Frequency;

        public float MaxAmplitude;

        public GALSATIXLowPassFilter(int frequency)
        {
            Frequency = frequency;
            SampleData = new List<float>(frequency);
            for (int i = 0; i < frequency; ++i)
            {
                SampleData.Add(0f);
            }
        }

        /// <summary>
        /// Fills the whole window so the average starts at this value instead of ramping up from
        /// zeros; this value is not clamped.
        /// </summary>
        public void SampleFirstData(float dat)
        {
            for (int i = 0; i < SampleData.Count; ++i)
            {
                SampleData[i] = dat;
            }
        }

        /// <summary>
        /// Shifts the window left, clamps the new sample to plus or minus MaxAmplitude, and returns
        /// the mean. MaxAmplitude defaults to 0, which clamps every sample to 0 until it is set.
        /// With a window of 3 holding zeros and MaxAmplitude 1, input 3 is stored as 1 and the call
        /// returns 0.333.
        /// </summary>
        public float RefreshSampleData(float t)
        {
            float sum = 0f;
            int cnt = SampleData.Count;
            for (int i = 0; i < cnt - 1; ++i)
            {
                SampleData[i] = SampleData[i + 1];
                sum += SampleData[i];
            }

            if (cnt > 0)
            {
                SampleData[cnt - 1] = Mathf.Clamp(t, -MaxAmplitude, MaxAmplitude);
                sum += SampleData[cnt - 1];
            }
            return (cnt <= 0) ? 0f : sum / cnt;
        }
    }
}
