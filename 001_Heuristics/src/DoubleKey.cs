/*
 * Pairs a double with an arbitrary tag so that an array of pairs can be sorted by the number, with
 * Info carrying something to look up afterwards, such as an index.
 */
using System;

namespace Heuristics
{
    public class DoubleKey : IComparable
    {
        public double Value;
        public object Info;

        public DoubleKey()
        {
        }

        public DoubleKey(double p_Value, object p_Info)
        {
            Value = p_Value;
            Info = p_Info;
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
            // The cast throws if obj is not a DoubleKey, and a NaN Value compares as equal to
            // everything.
            DoubleKey tmp = (DoubleKey)obj;
            if (Value < tmp.Value)
                return -1;
            else
                if (Value > tmp.Value)
                    return 1;
            return 0;
        }

        #endregion
    }
}
