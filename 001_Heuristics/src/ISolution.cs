/*
 * Contract for a candidate solution: opaque coordinates, an objective value, a distance to another
 * solution, and an ordering for sorting.
 */
using System;

namespace Heuristics
{
    public interface ISolution : IComparable
    {
        object X {get; set;}
        double Value {get; set;}
        double GetDistance(ISolution s);    
    }
}
