/*
 * Pairs an error with a block position; CompareTo orders by error alone, so sorting puts the
 * smallest error first.
 */
using System;

namespace IMHeuristics
{
	/// <summary>
	/// Summary description for ErrorInfo.
	/// </summary>
	public class ErrorInfo : IComparable
	{
		public double error;
		public int position;

		public ErrorInfo(double p_error, int p_i)
		{
			error = p_error;
			position = p_i;
		}

		public int CompareTo(object obj)
		{
			ErrorInfo eff = (ErrorInfo)obj;
			if (error < eff.error) return -1;
			if (error > eff.error) return 1;
			return 0;
		}

	}
}
