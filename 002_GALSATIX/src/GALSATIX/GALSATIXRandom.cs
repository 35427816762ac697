/*
 * Static helpers that reseed UnityEngine.Random from four cryptographic random bytes before every
 * draw, then return a value in a range or a percent-style hit test. Because each call reseeds, the
 * shared Unity generator's sequence is replaced for every other user of it as well.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

namespace GALSATIX
{
    /// <summary>
    /// 由RandomManager.cs改名。
    /// 原来的RandomManager：为了随机数随机而生的方式
    /// 现在只是一个工具类
    /// </summary>
    public static class GALSATIXRandom
    {
        public static void SetRandomSeed()
        {
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);

            UnityEngine.Random.seed = BitConverter.ToInt32(bytes, 0);
        }

        public static int Random(int min, int max)
        {
            SetRandomSeed();
            return UnityEngine.Random.Range(min, max);
        }

        public static float Random(float min, float max)
        {
            SetRandomSeed();
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>
        /// 100 sided dice => d100
        /// Happens when it rolls a number under min
        /// 达成机率 min/max
        /// </summary>
        public static bool IsHitProbability(int min, int max)
        {
            // The int overload of Random gives 0 to max-1, so the hit chance is min/max. For
            // example, IsHitProbability(30) checks whether a roll from 0 to 99 is below 30, a 30
            // in 100 chance.
            return Random(0, max) < min;
        }

        public static bool IsHitProbability(int edgeValue)
        {
            return IsHitProbability(edgeValue, 100);
        }

        public static bool IsHitProbability(float hitGoal)
        {
            return Random(0, 100f) < hitGoal;
        }
    }
}
