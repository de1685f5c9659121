/*
 * Static helpers for dense matrix–vector products and for the inner product and Euclidean distance
 * of arrays.
 */
using System;

namespace ImagesHandler
{
	/// <summary>
	/// Some utility methods for matrix
	/// </summary>
	public class MatrixOp
	{
		static public double[] Mult(double[,] A, double[] x)
		// calculate A*x
		{
			// A has rows×cols entries. x needs at least cols values, and the result has one entry
			// per row.
			int xdim=A.GetLength(0);
			int ydim=A.GetLength(1);
			double[] result=new double[xdim];
			for(int i=0;i<xdim;i++)
			{
				double acc=0;
				for(int j=0;j<ydim;j++)
					acc+=(A[i,j]*x[j]);
				result[i]=acc;
			}
			return result;
		}
		static public float[] Mult(double[,] A, float[] x)
			// calculate A*x
		{
			int xdim=A.GetLength(0);
			int ydim=A.GetLength(1);
			float[] result=new float[xdim];
			for(int i=0;i<xdim;i++)
			{
				double acc=0;
				for(int j=0;j<ydim;j++)
					acc+=(A[i,j]*x[j]);
				// The float overload adds up in double and casts only the final sum.
				result[i]=(float)acc;
			}
			return result;
		}



		// inner product of two vectors
		public static double ScalarProduct(double [] x1, double [] x2)
		{
			double acc=0;
			// The loop runs over x1's length, so x2 must be at least as long.
			for(int i=0;i<x1.Length;i++)
				acc+=x1[i]*x2[i];
			return acc;
		}

		// distance between two vectors
		public static double Distance(double [] x1, double [] x2)
		{
			double acc=0;
			for (int i=0;i<x1.Length;i++)
				acc+=Math.Pow(x1[i]-x2[i],2);
			// This is the Euclidean distance: (0,0) and (3,4) give 5.
			return Math.Sqrt(acc);
		}
		public static double Distance(float [] x1, float [] x2)
		{
			double acc=0;
			for (int i=0;i<x1.Length;i++)
				acc+=Math.Pow(x1[i]-x2[i],2);
			return Math.Sqrt(acc);
		}
	}
}
