/*
 * Generic scatter search, with subclasses supplying NewSolution, LocalOptimization and Combine.
 * Minimize locally optimizes p_S start solutions and builds a reference set of p_b1 elite
 * solutions (lowest Value, pairwise apart) and p_b2 diverse ones (greedy max-min distance). Each
 * pass combines every pair in the set, optimizes each child, and lets it replace the worst elite
 * or the least diverse member. RefSet is the concatenation of RefSet1 and RefSet2, refreshed by
 * RefSetUnion after each change. The search stops after p_Max_Iterations passes or after a pass
 * with no elite improvement.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Heuristics
{
    public abstract class ScatterSearch
    {
        /// <summary>
        /// Start-set size, elite count, diverse count and pass limit; p_S must be at least p_b1
        /// because each pass copies all elites into the start set.
        /// </summary>
        public int p_S = 50;
        public int p_b1 = 10;
        public int p_b2 = 10;
        public int p_Max_Iterations = 15;
        public int p_LocalMaxIterations = 20;

        public ISolution[] RefSet1;
        public ISolution[] RefSet2;
        public ISolution[] RefSet;
        private ISolution[] OldRefSet1;

        /// <summary>
        /// Source of the random weight given to each Combine call.
        /// </summary>
        protected Random SGenerator;        

        public ScatterSearch()
        {
            SGenerator = new Random();
        }
       
        public ISolution Minimize()
        {
            DateTime start_time = DateTime.Now;
            RefSet1 = new ISolution[p_b1];
            RefSet2 = new ISolution[p_b2];
            RefSet = new ISolution[p_b1 + p_b2];

            ISolution[] start_solution_set = new ISolution[p_S];
            int i;
            for (i = 0; i < p_S; i++)
                start_solution_set[i] = NewSolution();
            for (i = 0; i < p_S; i++)
                start_solution_set[i] = LocalOptimization(start_solution_set[i]);
            OldRefSet1 = null;
            for (int iter = 0; iter < p_Max_Iterations; iter++)
            {
                // Rebuilt from the current start set on every pass, so earlier diverse members are
                // dropped.
                BuildReferenceSet(start_solution_set);
                bool b_better_found = false;
                ISolution[] cs_array = CombineSolutions();
                foreach (ISolution cs in cs_array)
                {
                    ISolution s = LocalOptimization(cs);
                    // Smallest distance from the child to any reference member other than itself;
                    // 0 means it coincides with one, and such a child is ignored.
                    double diversity = GetDiversity(s, RefSet);
                    if (diversity > 0)
                    {
                        // RefSet1 is kept ascending by Value, so its last slot holds the worst
                        // elite; the child replaces it and a re-sort restores the order.
                        if (s.Value < RefSet1[p_b1 - 1].Value)
                        {
                            RefSet1[p_b1 - 1] = s;
                            Array.Sort(RefSet1);
                            RefSetUnion();
                            b_better_found = true;
                        }
                        else
                        {
                            // Scores each diverse member by its own distance to the rest of
                            // RefSet, keeping its index in Info so the smallest one can be found
                            // after sorting.
                            DoubleKey[] d = new DoubleKey[RefSet2.Length];
                            for (i = 0; i < RefSet2.Length; i++)
                            {
                                d[i] = new DoubleKey(GetDiversity(RefSet2[i], RefSet), (int)i);
                            }
                            Array.Sort(d);
                            // The child replaces the least diverse member only if it lies farther
                            // from the set than that member does.
                            if (diversity > d[0].Value)
                            {
                                RefSet2[(int)d[0].Info] = s;
                                RefSetUnion();
                            }
                        }
                    }
                }
                Console.WriteLine("Iteration=" + iter);
                Console.WriteLine("Elite Solutions");
                for (i = 0; i < RefSet1.Length; i++)
                    Console.WriteLine("S" + i + ":\t" + RefSet1[i].ToString());
                Console.WriteLine("Diverse Solutions");
                for (i = 0; i < RefSet2.Length; i++)
                    Console.WriteLine("S" + i + ":\t" + RefSet2[i].ToString());
                // Ends the search when a whole pass produced no new elite; diverse-only
                // replacements do not count.
                if (!b_better_found)
                {
                    Console.WriteLine("Early Exiting at iteration= " + iter + ": elite solutions not changed!");
                    break;
                }
                Console.WriteLine("");
                // The next start set keeps the elites and refills the remaining p_S-p_b1 slots
                // with fresh, locally optimized solutions.
                for (i = 0; i < p_b1; i++)
                    start_solution_set[i] = RefSet1[i];
                for (i = p_b1; i < p_S; i++)
                    start_solution_set[i] = NewSolution();
                for (i = p_b1; i < p_S; i++)
                    start_solution_set[i] = LocalOptimization(start_solution_set[i]);
            }
            // After the sorts, the first elite has the lowest Value.
            Console.WriteLine("Optimal Solution Value=" + RefSet1[0]);
            DateTime now = DateTime.Now;
            TimeSpan span = now - start_time;
            Console.WriteLine("Running time=" + span.TotalSeconds);
            return RefSet1[0];
        }

        protected double[,] CalculateDistanceMatrix(ISolution[] solution_set)
        {
            // Only pairs with i<j are filled; the diagonal and lower triangle stay 0.
            double[,] d = new double[solution_set.Length, solution_set.Length];
            for (int i = 0; i < solution_set.Length; i++)
                for (int j = i + 1; j < solution_set.Length; j++)
                    d[i, j] = solution_set[i].GetDistance(solution_set[j]);
            return d;
        }
        protected void BuildReferenceSet(ISolution[] start_solution_set)
        {
            // Sorts the caller's array in place, ascending by Value, so elites are chosen best
            // first.
            Array.Sort(start_solution_set);
            ArrayList selected_solutions = new ArrayList();
            ArrayList candidate_solutions = new ArrayList();
            for (int i = 0; i < start_solution_set.Length; i++)
                candidate_solutions.Add(start_solution_set[i]);

            int nrefset1 = 0;
            for (int i = 0; i < start_solution_set.Length; i++)
            {
                // Skips a solution at zero distance from any other entry in RefSet1, which can
                // include entries left from the previous pass that have not yet been overwritten.
                if (GetDiversity(start_solution_set[i], RefSet1) > 0)
                {
                    RefSet1[nrefset1] = start_solution_set[i];
                    selected_solutions.Add(RefSet1[nrefset1]);
                    nrefset1++;
                    if (nrefset1 == p_b1)
                        break;
                }
            }
                        
            // ArrayList.Remove drops the first candidate equal to each elite; null slots remove
            // nothing.
            for (int i = 0; i < RefSet1.Length; i++)
                candidate_solutions.Remove(RefSet1[i]);
            int nrefset2 = 0;
            // Greedy max-min choice: each step takes the candidate farthest from everything
            // selected so far. It stops when the diverse set is full, the candidates run out, or
            // every remaining candidate sits at distance 0 from a selected one.
            do
            {
                if (candidate_solutions.Count > 0)
                {
                    int max_diversity_arg = 0;
                    // max_arg is -1 only when the returned value is 0, and that case breaks out
                    // before the index is used.
                    double max_diversity_value = GetMaxDiversity(selected_solutions, candidate_solutions, out max_diversity_arg);
                    if (max_diversity_value > 0)
                    {
                        RefSet2[nrefset2] = (ISolution)candidate_solutions[max_diversity_arg];
                        selected_solutions.Add(RefSet2[nrefset2]);
                        nrefset2++;
                        candidate_solutions.RemoveAt(max_diversity_arg);
                    }
                    else     // diversity=0 problem
                        break;
                }
            }
            while (nrefset2 < p_b2 && candidate_solutions.Count > 0);

            RefSetUnion();
        }
        /// <summary>
        /// Copies both sets into RefSet; a null elite or diverse slot takes the previous non-null
        /// entry so later code never meets null there.
        /// </summary>
        private void RefSetUnion()
        {
            // If the very first elite slot is null, last_solution is still null there, so that
            // slot stays null.
            ISolution last_solution = null;
            for (int i = 0; i < p_b1; i++)
            {
                if (RefSet1[i] == null)
                    RefSet1[i] = last_solution;
                else
                    last_solution = RefSet1[i];
                RefSet[i] = RefSet1[i];
            }
            for (int i = 0; i < p_b2; i++)
            {
                if (RefSet2[i] == null)
                    RefSet2[i] = last_solution;
                else
                    last_solution = RefSet2[i];
                RefSet[p_b1 + i] = RefSet2[i];
            }
        }

        /// <summary>
        /// Returns 0 with max_arg -1 when the candidates are empty or all at distance 0; because
        /// the test is strict, the first of equal candidates wins.
        /// </summary>
        protected double GetMaxDiversity(ArrayList ref_set, ArrayList candidate_set,out int max_arg)
        {
            double max_diversity = 0;
            max_arg = -1;
            for (int i = 0; i < candidate_set.Count; i++)
            {
                double diversity = GetDiversity((ISolution)candidate_set[i], ref_set);
                if (diversity > max_diversity)
                {
                    max_diversity = diversity;
                    max_arg = i;
                }
            }
            return max_diversity;
        }

        //A generic routine to combine 2 elements from the RefSet
        protected ISolution[] CombineSolutions()
        {
            // Every unordered pair is combined once with a fresh uniform weight in [0,1); a
            // 20-member set yields up to 190 children, and null results are dropped.
            ArrayList child_set = new ArrayList();
            for (int i = 0; i < RefSet.Length; i++)
                for (int j = i + 1; j < RefSet.Length; j++)
                {
                    double alpha = SGenerator.NextDouble();  
                    ISolution s = Combine(RefSet[i], RefSet[j], alpha);
                    if (s != null)
                        child_set.Add(s);
                }
            return ToArray(child_set);
        }


        protected ISolution[] ToArray(ArrayList l)
        {
            ISolution[] a = new ISolution[l.Count];
            for (int i = 0; i < l.Count; i++)
                a[i] = (ISolution)l[i];
            return a;
        }

        /// <summary>
        /// Minimum distance from s to any non-null member other than s itself, compared by
        /// reference; it stays double.MaxValue if there is no such member.
        /// </summary>
        private double GetDiversity(ISolution s, System.Collections.ICollection solutions)
        {
            double diversity = Double.MaxValue;
            foreach (ISolution tmp in solutions)
            {
                if (tmp == null)
                    continue;
                if (!Object.ReferenceEquals(s, tmp))
                {
                    double d = s.GetDistance(tmp);
                    if (d < diversity)
                        diversity = d;
                }
            }
            return diversity;
        }

        /// <summary>
        /// Hooks for subclasses: build a random solution, improve one, evaluate one, and blend two
        /// using the weight alpha.
        /// </summary>
        public abstract ISolution NewSolution();
        public abstract ISolution LocalOptimization(ISolution starting_solution);
        public abstract void EvaluateSolution(ISolution sol);
        protected abstract ISolution Combine(ISolution _s1, ISolution _s2, double alpha);
                        
    }        
}
