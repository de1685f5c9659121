/*
 * Holds one mosaic assignment: _x[p] is the database index of the image placed at grid position p,
 * with errors[p] its cost; a solution is feasible when no image appears twice.
 */
using System;
using System.Drawing;
using System.Collections;

using Heuristics;
using ImagesHandler;

namespace IMHeuristics
{
	/// <summary>
	/// Image mosaic class for solution
	/// </summary>
	public class IMSolution : SolutionBase,ISolution,IComparable
	{
		



		#region Attributes
		//Class Attributes
		public int[] _x;
		public double[] errors;

		#endregion

		#region Constructor
		public IMSolution()
		{
		}
		
		public IMSolution(Size size)
		{
			_x = new int[size.Width * size.Height];
			errors = new double[size.Width * size.Height];
		}
		#endregion

		public override string ToString()
		{
			return "Value=" + _value;
		}

		//Class Methods
		public double GetDistance(ISolution s)
		{
			// Counts positions where the two assignments differ; Combine3 uses it to size its
			// difference arrays.
			double count = 0;
			IMSolution sol = (IMSolution)s;
			for (int i=0;i<_x.Length;i++)
			{
				if (_x[i] != sol._x[i])
					count++;
			}

			return count;
		}


		//More Class Methods	
		#region ISolution Members

		public object X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = (int[])value;
			}
		}
		#endregion

		public bool IsFeasible(ArrayList p_DataBase)
		{
			// Tallies uses per image; every _x entry must lie in 0..Count-1 or indexing throws.
			int[] temp = new int[p_DataBase.Count];

			for (int i=0;i<_x.Length;i++)
				temp[_x[i]]++;

			for (int i=0;i<p_DataBase.Count;i++)
				if (temp[i] > 1) return false;

			return true;
		}

		public ItemBlocks[] GetUnfeasibleBlocks(ArrayList p_DataBase)
		{
			// Groups positions by image and returns only images used more than once, in image
			// index order; with _x = {4,1,4}, one entry with db_item 4 and positions 0 and 2.
			ItemBlocks[] temp = new ItemBlocks[p_DataBase.Count];

			for (int i=0;i<_x.Length;i++)
			{
				if (temp[_x[i]] == null)
					temp[_x[i]] = new ItemBlocks();

				temp[_x[i]].db_item = _x[i];
				temp[_x[i]].positions.Add(i);
			}

			int count = 0;
			for (int i=0;i<p_DataBase.Count;i++)
			{
				if (temp[i] != null)
					if (temp[i].positions.Count > 1)
						count++;
			}

			ItemBlocks[] retorno = new ItemBlocks[count];

			count = 0;
			for (int i=0;i<p_DataBase.Count;i++)
			{
				if (temp[i] != null)
					if (temp[i].positions.Count > 1)
					{
						retorno[count] = temp[i];
						count++;
					}
			}

			return retorno;
		}
	}
}
