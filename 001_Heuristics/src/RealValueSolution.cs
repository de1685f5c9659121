/*
 * Real-vector solution: X exposes the coordinate array directly, distance is Euclidean, and
 * ToString prints the value followed by the coordinates, separated by tabs.
 */
using System;

namespace Heuristics
{
    public class RealValueSolution : SolutionBase, ISolution
    {
        public double[] _x;

        /// <summary>
        /// Leaves _x null; the base constructor sets the value to double.MaxValue.
        /// </summary>
        public RealValueSolution()
        {
            
        }

        public RealValueSolution(int p_dim)
        {
            _value = double.MaxValue;
            _x = new double[p_dim];
        }

        #region ISolution Members

        public object X
        {
            get
            {
                return _x;
            }
            set
            {
                // Stores the given array reference itself and throws if value is not a double[].
                _x = (double[])value;
            }
        }        

        /// <summary>
        /// Loops over this solution's length, so s needs at least as many coordinates; (0,0)
        /// against (3,4) gives 5.
        /// </summary>
        public double GetDistance(ISolution s)
        {
            double[] x = (double[])s.X;
            double d=0;
            for (int i = 0; i < _x.Length; i++)
                d += (_x[i] - x[i]) * (_x[i] - x[i]);
            return Math.Sqrt(d);
        }

        #endregion       

        public override string ToString()
        {
            string s = "f=\t" + Value + "\tx=\t";
            for (int i = 0; i < _x.Length; i++)
                s = s + _x[i] + "\t";
            return s;            
        }
    }
}
