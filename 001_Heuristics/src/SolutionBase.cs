/*
 * Holds a solution's objective value and orders solutions by it for Array.Sort; the value starts
 * at double.MaxValue, so an unevaluated solution sorts last.
 */
using System;

namespace Heuristics
{
    public abstract class SolutionBase
    {
        public double _value;

        public SolutionBase()
        {
            _value = double.MaxValue;
        }

        #region IComparable Members
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        public int CompareTo(object obj)
        {
            // Casts obj to ISolution, so comparing with any other type throws; equal values return
            // 0.
            if (Value < ((ISolution)obj).Value)
                return -1;
            else
                if (Value > ((ISolution)obj).Value)
                    return 1;
            return 0;
        }
        #endregion
    }
}
