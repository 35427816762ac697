// Stand-in for CodeStage Anti-Cheat Toolkit's obscured types: each holds its value XOR-ed with a
// random key and the key it was hidden with, converts to and from the plain type and prints as it.
// A value never assigned (key 0) reads as the plain type's default.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// One key, drawn once per run, hides every obscured value here, and no type keeps a decoy
    /// value or reports tampering, as the toolkit's types do while its cheating detector runs.
    /// </summary>
    internal static class ObscuredKey
    {
        internal static readonly int Key = new Random().Next(1, int.MaxValue);
    }

    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int m_hidden;
        private int m_key;

        private ObscuredInt(int value)
        {
            m_key = ObscuredKey.Key;
            m_hidden = value ^ m_key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.m_hidden ^ value.m_key; }
        public static ObscuredInt operator ++(ObscuredInt value) { return (int)value + 1; }
        public static ObscuredInt operator --(ObscuredInt value) { return (int)value - 1; }

        public bool Equals(ObscuredInt other) { return (int)this == (int)other; }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return ((int)this).GetHashCode(); }
        public override string ToString() { return ((int)this).ToString(); }
        public string ToString(string format) { return ((int)this).ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private int m_hidden;
        private int m_key;

        private ObscuredFloat(float value)
        {
            m_key = ObscuredKey.Key;
            m_hidden = BitConverter.ToInt32(BitConverter.GetBytes(value), 0) ^ m_key;
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return BitConverter.ToSingle(BitConverter.GetBytes(value.m_hidden ^ value.m_key), 0); }
        public static ObscuredFloat operator ++(ObscuredFloat value) { return (float)value + 1f; }
        public static ObscuredFloat operator --(ObscuredFloat value) { return (float)value - 1f; }

        public bool Equals(ObscuredFloat other) { return ((float)this).Equals((float)other); }
        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
        public override int GetHashCode() { return ((float)this).GetHashCode(); }
        public override string ToString() { return ((float)this).ToString(); }
        public string ToString(string format) { return ((float)this).ToString(format); }
    }

    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>
    {
        private int m_hidden;
        private int m_key;

        private ObscuredBool(bool value)
        {
            m_key = ObscuredKey.Key;
            m_hidden = (value ? 1 : 0) ^ m_key;
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return (value.m_hidden ^ value.m_key) == 1; }

        public bool Equals(ObscuredBool other) { return (bool)this == (bool)other; }
        public override bool Equals(object obj) { return obj is ObscuredBool && Equals((ObscuredBool)obj); }
        public override int GetHashCode() { return ((bool)this).GetHashCode(); }
        public override string ToString() { return ((bool)this).ToString(); }
    }

    [Serializable]
    public sealed class ObscuredString : IEquatable<ObscuredString>
    {
        private char[] m_hidden;

        private ObscuredString(string value)
        {
            m_hidden = Hide(value);
        }

        private static char[] Hide(string value)
        {
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                chars[i] = (char)(chars[i] ^ (ObscuredKey.Key >> (i % 16)));
            }
            return chars;
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return ReferenceEquals(value, null) ? null : new string(Hide(new string(value.m_hidden))); }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }

        public bool Equals(ObscuredString other) { return this == other; }
        public override bool Equals(object obj) { return Equals(obj as ObscuredString); }
        public override int GetHashCode() { return ((string)this).GetHashCode(); }
        public override string ToString() { return this; }
    }
}
