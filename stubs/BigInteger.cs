// Stand-in for the big-number class the game uses (NS_BigInteger.BigInteger): an immutable, nullable
// class over System.Numerics.BigInteger with the operators and conversions the scripts call.
using System;
using Num = System.Numerics.BigInteger;

namespace NS_BigInteger
{
    public class BigInteger : IFormattable, IComparable<BigInteger>
    {
        readonly Num value;

        public BigInteger() { }
        public BigInteger(string s) { value = Num.Parse(s); }
        public BigInteger(long v) { value = v; }
        public BigInteger(ulong v) { value = v; }
        BigInteger(Num v) { value = v; }

        public static implicit operator BigInteger(int v) { return new BigInteger(v); }
        public static implicit operator BigInteger(long v) { return new BigInteger(v); }
        public static implicit operator BigInteger(ulong v) { return new BigInteger(v); }

        // Lets a float gauge call pick SetGage(float) over SetGage(BigInteger) for whole-number literals.
        public static implicit operator BigInteger(float v) { return new BigInteger(new Num(v)); }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
        public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
        public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.value + 1); }

        public static bool operator ==(BigInteger a, BigInteger b)
        {
            if ((object)a == null || (object)b == null) return (object)a == null && (object)b == null;
            return a.value == b.value;
        }

        public static bool operator !=(BigInteger a, BigInteger b) { return !(a == b); }
        public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

        public static ulong ToUInt64(BigInteger b) { return (ulong)b.value; }
        public static int ToInt32(BigInteger b) { return (int)b.value; }

        public int CompareTo(BigInteger other) { return value.CompareTo(other.value); }
        public override bool Equals(object obj) { return obj is BigInteger b && b.value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
        public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
    }
}
