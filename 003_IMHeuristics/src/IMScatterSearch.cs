/*
 * Assigns a distinct database image to each mosaic block so that the summed block-to-image
 * distance is low, by supplying the solution hooks of ScatterSearch. NewSolution builds randomized
 * greedy assignments, LocalOptimization improves one through pairwise exchanges, Combine merges
 * two parents, and EvaluateSolution sums per-block costs. Every cost goes through K, which caches
 * distances in k_hash. The usable flags on the shared database ImageLinks record which images are
 * taken, so each routine resets and retags them before matching.
 */
using System;
using System.Collections;
using System.Drawing;

using Heuristics;
using ImagesHandler;


namespace IMHeuristics
{
	/// <summary>
	/// Image Mosaics Optimization Method.
	/// </summary>
	public class IMScatterSearch : ScatterSearch
	{
		#region Constructor

		//Private members
		private MosaicH		m_mosaic_info;
		/// <summary>
		/// Blocks in row-major grid order; a block's index here is also its position in
		/// IMSolution._x and the i argument of K.
		/// </summary>
		private ArrayList	m_BlockList;
		/// <summary>
		/// Cache of K values keyed by (image, position); it is never cleared, so it can grow to
		/// blocks times images entries, which CalculateCostMatrix fills completely.
		/// </summary>
		private Hashtable	k_hash;
		private Size		m_solution_size;
		Point[]				To2D;
		ArrayList			m_Positions;

		//Public Members
		public double[]		m_solution_values;

		
		/// <summary>
		/// Inverse of To2D for a row-major grid: with Width 10, column 3 and row 2 give 3 + 10*2 =
		/// 23.
		/// </summary>
		private int To1D(int i,int j)
		{
			return i + (m_solution_size.Width * j);
		}

		bool	first_time = true;
		/// <summary>
		/// Maps each image in the child being built by Combine3 to the position holding it; changed
		/// only through AddItem and RemoveItem so it stays in step with the usable flags.
		/// </summary>
		Hashtable combined_ht = null;

		public IMScatterSearch(MosaicH p_mosaic_info,ArrayList p_BlockList)
		{
			
			//base stuff
			p_b1 = 3;
			p_b2 = 2;
			p_S = 6;
			p_Max_Iterations = 10;
			p_LocalMaxIterations = 3000;
		
			m_mosaic_info = p_mosaic_info;
			m_BlockList = p_BlockList;

			//Initialize Some stuff
			m_solution_size = BlockTransform.GetBlockMatrixSize(p_BlockList);
			k_hash = new Hashtable(8111);
			To2D = new Point[m_BlockList.Count];
			m_Positions = new ArrayList(m_BlockList.Count);

			// Fills Width*Height entries into arrays sized by the block count, so the block list
			// must exactly cover the grid.
			int count = 0;
			for (int j=0;j<m_solution_size.Height;j++)
			{
				for (int i=0;i<m_solution_size.Width;i++)
				{
					To2D[count] = new Point(i,j);
					m_Positions.Add(count);
					count++;
				}
			}
		}

		private IMSolution FindRelaxedSolution()
		{
			IMSolution sol = new IMSolution(m_solution_size); 
			
			sol.Value = 0.0;

			for (int i=0;i<sol._x.Length;i++)
			{
				ImageLink linked_image=m_mosaic_info.MatchBlock((ImageBlockInfo)m_BlockList[i]);
				sol._x[i] = linked_image.MemoryId;
				sol.errors[i] = K(linked_image.MemoryId,i);
				sol.Value += sol.errors[i];
			}

			sol.IsFeasible(m_mosaic_info.DataBase);

			return sol;
		}
		#endregion

		//Abstract functions that have to be defined.

		#region New Solution
		public override ISolution NewSolution()
		{
			DateTime inicial = DateTime.Now;
			// Database flags are reset before construction so marks from an earlier solution do
			// not block images here.
			m_mosaic_info.InitializeDB();
			ArrayList positions = (ArrayList)m_Positions.Clone();

			IMSolution sol = new IMSolution(m_solution_size);
			sol.Value = 0.0;

			for (int i=0;i<m_BlockList.Count;i++)
			{
				// Picks uniformly among the positions still unassigned, so blocks are matched in
				// random order: with 4 blocks the draws range over 4, 3, 2, then 1 remaining
				// positions.
				int ri = SGenerator.Next(m_BlockList.Count-i);
				int indice=(int)positions[ri];
				positions.RemoveAt(ri);

				ImageLink linked_image=m_mosaic_info.MatchBlock((ImageBlockInfo)m_BlockList[indice]);
				sol._x[indice] = linked_image.MemoryId;
				// Flags the chosen image as taken before the next block is matched.
				linked_image.usable = false;
				sol.Value += K(linked_image.MemoryId,indice);
			}

			DateTime final = DateTime.Now;
			TimeSpan ts = final - inicial;
			Console.WriteLine("New Solution: value=" + sol.Value + " time to compute=" + ts.TotalSeconds);
			if (!	sol.IsFeasible(m_mosaic_info.DataBase))
				Console.WriteLine("not feasible solution!");
			return sol;
		}
		#endregion

		#region Local Optimization

		private void SetUpReducedList(ImageLink[] m_Reduced)
		{
			// Copies the currently usable images to the front of the array in database order;
			// slots past the usable count are left as they were.
			int count = 0;

			for (int i=0;i<m_mosaic_info.DataBase.Count;i++)
				if (((ImageLink)m_mosaic_info.DataBase[i]).usable)
				{
					m_Reduced[count] = (ImageLink)m_mosaic_info.DataBase[i];
					count++;
				}
		}

		public override ISolution LocalOptimization(ISolution starting_solution)
		{
			EvaluateSolution(starting_solution);

			double start_value = starting_solution.Value;
			IMSolution sol = (IMSolution)starting_solution;
			
			//Fill Db with only the assigned Images
			m_mosaic_info.InitializeDB();
			// Flags every assigned image as taken, so the reduced list built next contains only
			// free images.
			TagAsUsable(sol._x,false);

			// One slot more than the free images of a feasible solution: with 100 images and 80
			// blocks, 20 free images fill slots 0..19 and the last slot receives the image
			// temporarily released from the position being tried.
			ImageLink[] m_Reduced = new ImageLink[m_mosaic_info.DataBase.Count - sol._x.Length + 1];
			SetUpReducedList(m_Reduced);
			
			

			//transform to error vec
			ErrorInfo[] error_vec = new ErrorInfo[m_Positions.Count];
			// Visiting order for positions; the first pass runs 0..n-1 unsorted, later passes are
			// reshuffled.
			for (int i=0;i<error_vec.Length;i++)
				error_vec[i] = new ErrorInfo(0.0,i);
			

			

			


			int idx=0;
			bool evaluate = true;
			//search phase
			for (int iteration=0;iteration<p_LocalMaxIterations;iteration++)
			{
				
				//retrieve the next element
				if (idx == error_vec.Length)
				{
					// After a full pass, random keys plus a sort give a fresh random visiting
					// order, and evaluate is cleared to watch for improvements during the new
					// pass.
					for (int i=0;i<error_vec.Length;i++)
						error_vec[i].error = SGenerator.NextDouble();
					
					Array.Sort(error_vec);
					evaluate = false;
					idx = 0;
				}

				int k = error_vec[idx].position;
				idx++;


				//clasic minimal swap
				int the_image = sol._x[k];

				bool changed = false;
				int change_position = -1;
				int change_image = -1;

				// Starts at zero so only strictly improving exchanges are kept; the most negative
				// change over all i wins.
				double best_diference = 0.0;

				double first_error = K(the_image,k);
				ImageBlockInfo first_block = (ImageBlockInfo)m_BlockList[k];

				for (int i=0;i<sol._x.Length;i++)
				{
					if (i != k)
					{

						double errors_before = first_error + K(sol._x[i],i);

						//Change the value by the mosaic value
						((ImageLink)m_mosaic_info.DataBase[sol._x[i]]).usable = true;
						// Temporarily frees the image at position i and places it in the spare
						// last slot, so the match for block k is chosen from the free images plus
						// that one.
						m_Reduced[m_Reduced.Length-1] = (ImageLink)m_mosaic_info.DataBase[sol._x[i]];
										
						ImageLink linked_image=m_mosaic_info.MatchBlock(first_block,m_Reduced);

						double fourth_error = K(linked_image.MemoryId,k);
						// Trial move: block k takes the match and block i takes k's image; if
						// before is 5 + 7 = 12 and after is 3 + 6 = 9, deltaE is -3.
						double fifth_error = fourth_error + K(the_image,i);

						if (fifth_error < errors_before)
						{
							double deltaE = -errors_before + fifth_error;
							if (deltaE < best_diference)
							{
								changed = true;
								best_diference = deltaE;

								change_position = i; //match position
								change_image = linked_image.MemoryId; //Match Image
								evaluate = true;
							}
						}
						((ImageLink)m_mosaic_info.DataBase[sol._x[i]]).usable = false;
					}
				}

				//if assignment was good, then reassign
				
				if (changed)
				{

					((ImageLink)m_mosaic_info.DataBase[sol._x[change_position]]).usable = true;
					((ImageLink)m_mosaic_info.DataBase[change_image]).usable = false;
					// Applies the best exchange: position i's old image is freed, the match is
					// flagged taken, i receives k's image and k the match; when the match was i's
					// own image this is a plain swap.
					sol._x[change_position] = sol._x[k];
					
					sol._x[k] = change_image;
					SetUpReducedList(m_Reduced);
				}

				// Stops once a whole reshuffled pass ends with no accepted exchange; evaluate
				// starts true, so the unsorted first pass never ends the search.
				if ((idx == error_vec.Length) && (!evaluate))
				{
					Console.WriteLine("Early Exit at iteration "+iteration);
					break;
				}
			}

			// An assignment with a repeated image throws instead of being returned.
			if (!sol.IsFeasible(m_mosaic_info.DataBase))
			{
				Console.WriteLine("not a feasible solution!");
				throw new Exception("Not Feasible!");
			}

			double end_value = sol.Value;

			//Evaluate
			EvaluateSolution(sol);
			// Value printed here comes from the EvaluateSolution just above, since the exchange
			// loop changes _x without updating errors or Value.
			Console.WriteLine("Local Opt: Start value=" + start_value + " end value="+sol.Value);
			return sol;
		}
		#endregion

		#region Evaluation

		//Posibility of Improving the time complexity
		protected override ISolution Combine(ISolution _s1, ISolution _s2, double alpha)
		{
			// Merging is done by Combine3; alpha sets the share of differing positions taken from
			// the second parent.
			return Combine3(_s1,_s2,alpha);
		}

		private ISolution Combine2(ISolution _s1, ISolution _s2, double alpha)
		{
			IMSolution s1 = (IMSolution)_s1;
			IMSolution s2 = (IMSolution)_s2;
			IMSolution s = new IMSolution(m_solution_size);
			int distance = (int)s1.GetDistance(s2);

			//We have to make reassignments for the list i from the second solution
			ItemPosition[] vec_positions = new ItemPosition[distance];
			ItemPosition[] vec_positions1 = new ItemPosition[distance];
			ArrayList raros = new ArrayList(distance);


			//make the union of the diferences
			int k = 0;
			for (int i=0;i<s1._x.Length;i++)
			{
				if (s1._x[i] != s2._x[i])
				{
					raros.Add(i);
					vec_positions[k] = new ItemPosition(s1._x[i],i);
					vec_positions1[k] = new ItemPosition(s2._x[i],i);
					k++;
				}
				else
				{
					s._x[i] = s1._x[i];
				}
			}
			Array.Sort(vec_positions);
			Array.Sort(vec_positions1);

			//now fill the positions with the differents
			ArrayList ayuda = new ArrayList();
			ArrayList ayuda1 = new ArrayList();

			//first instert the differents
			for (int i=0;i<raros.Count;i++)
			{
				int pp = (int)raros[i];
				s._x[pp] = s1._x[pp];
			}
			

			bool evento = false;
			if (!evento)
			{
				//integrate other solutions
				for (int i=0;i<raros.Count;i++)
				{
					int pp = (int)raros[i];
					int item = s2._x[pp];
					int index = Array.BinarySearch(vec_positions,new ItemPosition(item));
					if (index < 0)
					{
						ayuda.Add(pp);
						ayuda1.Add(i);
					}
					

				}

				Console.WriteLine("found " + ayuda.Count + " elements of S2 not included in S1");

				for (int i=0;i<ayuda.Count;i++)
				{
					int pp = (int)ayuda[i];
					double f_err = s1.errors[pp];
					double s_err = s2.errors[pp];

					
					s._x[pp] = s2._x[pp];
						
				}
			}
			

			//prepare reasignaciones
			ArrayList Reasignacion=new ArrayList();
			ArrayList Elemento=new ArrayList();
			ArrayList ElementoP=new ArrayList();


			
			

			bool[] flag = new bool[raros.Count];
			
			for (int i=0;i<raros.Count;i++)
				flag[i] = false;

			foreach (int i in ayuda1)
				flag[i] = true;

			for (int i=0;i<raros.Count;i++)
			{
				//only those that were not assigned
				if (!flag[i])
				{
					int p = (int)raros[i];
					int item=s1._x[p];

					int index = Array.BinarySearch(vec_positions1,new ItemPosition(item));
					if (index > 0)
					{
						int item2 = s2._x[p];
						int index2 = Array.BinarySearch(vec_positions,new ItemPosition(item2));
				
						if (index2 > 0)
						{
							
							Reasignacion.Add(p);
							Elemento.Add(item);
							ElementoP.Add(item2);
							flag[i] = true;

							ItemPosition ip_temp = vec_positions[index2];
							Reasignacion.Add(ip_temp.position);
							Elemento.Add(s1._x[ip_temp.position]);
							ElementoP.Add(s2._x[ip_temp.position]);
							flag[index2] = true;
						}
					}
					else
					{
						Reasignacion.Add(p);
						Elemento.Add(item);
						ElementoP.Add(item);
						flag[i] = true;
					}

					Elemento.Sort();
					ElementoP.Sort();

					if (((double)Elemento.Count / (double)s1._x.Length) > 0.1) break;
				}
			}

			for (int i=0;i<Reasignacion.Count;i++)
			{
				int pp = (int)Reasignacion[i];
				s._x[pp] = s2._x[pp];
			}
			
			
			GetFeasibility(ref s);
			EvaluateSolution(s);

			bool isfeasible = s.IsFeasible(m_mosaic_info.DataBase);

			if (!isfeasible)
			{
				ItemBlocks[] temp = s.GetUnfeasibleBlocks(m_mosaic_info.DataBase);
				throw new Exception("Infeasible solution!");
			}

			Console.WriteLine( " f=" + s.Value + " (1=" + s1.Value + " 2=" + s2.Value + " )");
			return s;
		}
	
	
	
		private void SetUsable(int j,bool status)
		{
			((ImageLink)m_mosaic_info.DataBase[j]).usable = status;
		}

		/// <summary>
		/// Hashtable.Add throws on a key already present, so an image can be recorded at only one
		/// position at a time.
		/// </summary>
		private void AddItem(int _key,int _value)
		{
			combined_ht.Add(_key,_value);
			SetUsable(_key,false);
		}
		
		private void RemoveItem(int _key)
		{
			combined_ht.Remove(_key);
			SetUsable(_key,true);
		}

		ISolution Combine3(ISolution _s1, ISolution _s2, double alpha)
		{
			IMSolution s1 = (IMSolution)_s1;
			IMSolution s2 = (IMSolution)_s2;
			IMSolution s = new IMSolution(m_solution_size);
			int distance = (int)s1.GetDistance(s2);

			//We have to make reassignments for the list i from the second solution
			ItemPosition[] vec_positions = new ItemPosition[distance];
			ItemPosition[] vec_positions1 = new ItemPosition[distance];
			ArrayList raros = new ArrayList(distance);


			//make the union of the diferences
			int k = 0;
			for (int i=0;i<s1._x.Length;i++)
			{
				if (s1._x[i] != s2._x[i])
				{
					raros.Add(i);
					vec_positions[k] = new ItemPosition(s1._x[i],i);
					vec_positions1[k] = new ItemPosition(s2._x[i],i);
					k++;
				}
				else
				{
					s._x[i] = s1._x[i];
				}
			}
			Array.Sort(vec_positions);
			Array.Sort(vec_positions1);

			//Insert Differents
			for (int i=0;i<raros.Count;i++)
			{
				int pp = (int)raros[i];
				// Differing positions start from the first parent, so s equals s1 at this point
				// and is feasible if s1 is.
				s._x[pp] = s1._x[pp];
			}

			//set up the hashtable
			combined_ht = new Hashtable(117);

			//initialize segment to usable = true
			m_mosaic_info.InitializeDB();

			//make every one of this usable segments as usable.
			//we have feasibility in this parent
			for (int i=0;i<s1._x.Length;i++)
				AddItem(s1._x[i],i);

			// Truncated share of differing positions to import from s2, taken in position order:
			// alpha 0.5 with 7 differences gives 3.
			int threshold = (int)(alpha * raros.Count);

			
			for (int i=0;i<threshold;i++)
			{
				int index = (int)raros[i];
				int new_item = s2._x[index];
				// An earlier rematch may already have put this image here, so there is nothing to
				// do.
				if (s._x[index] == new_item)
					continue;
				object o = combined_ht[new_item];
				

				// Image unused in the child: release the old image at this position and place the
				// new one.
				if (o == null)
				{
					RemoveItem(s._x[index]);
					s._x[index] = new_item;
					AddItem(new_item,index);
				}
				else
				{
					// Image already sits at o_index: both it and this position's old image are
					// released, the image moves here, and block o_index is given a fresh
					// MatchBlock result.
					int o_index = (int)o;

					RemoveItem(new_item);
					RemoveItem(s._x[index]);
					s._x[index] = new_item;
					AddItem(new_item,index);

					ImageLink image = m_mosaic_info.MatchBlock((ImageBlockInfo)m_BlockList[o_index]);
					s._x[o_index] = image.MemoryId;
					ItemBlocks[] test = s.GetUnfeasibleBlocks(m_mosaic_info.DataBase);
					AddItem(image.MemoryId,o_index);
				}
			}

			// Costs are recomputed from scratch; a child with a repeated image throws rather than
			// being returned.
			EvaluateSolution(s);
			bool isfeasible = s.IsFeasible(m_mosaic_info.DataBase);

			if (!isfeasible)
				{
				ItemBlocks[] temp = s.GetUnfeasibleBlocks(m_mosaic_info.DataBase);
				throw new Exception("Infeasible solution!");
			}

			Console.WriteLine( " f=" + s.Value + " (1=" + s1.Value + " 2=" + s2.Value + " )");
			return s;

		}
		private void GetFeasibility(ref IMSolution s)
		{
			m_mosaic_info.InitializeDB();
			ItemBlocks[] temp = s.GetUnfeasibleBlocks(m_mosaic_info.DataBase);

			TagAsUsable(s._x,false);

			//Set up errors vec
			ArrayList error_vec = new ArrayList();
			for (int i=0;i<temp.Length;i++)
			{
				ErrorInfo[] pp = new ErrorInfo[temp[i].positions.Count];
				for (int j=0;j<pp.Length;j++)
				{
					int p = (int)temp[i].positions[j];
					pp[j] = new ErrorInfo(K(temp[i].db_item,p),p);
				}

				//sorting
				Array.Sort(pp);

				//Increasing order, error vec includes the rest of the items (the first is the best match)
				for (int j=1;j<pp.Length;j++)
				{
					error_vec.Add(pp[j]);
				}
			}

			
			ErrorInfo[] extra = new ErrorInfo[error_vec.Count];
			for (int i=0;i<error_vec.Count;i++)
				extra[i] = (ErrorInfo)error_vec[i];
			
			Array.Sort(extra);

			if (error_vec.Count == 0)
				return;
		
			//re asignation
			do
			{
				//seek the best
				double best_error=double.MaxValue;
				int best_index=-1;
				ImageLink best_image=null;


				for (int i=0;i<error_vec.Count;i++)
				{
					ErrorInfo eff = (ErrorInfo)error_vec[i];
					ImageLink image = m_mosaic_info.MatchBlock((ImageBlockInfo)m_BlockList[eff.position]);
					double wt_error = K(image.MemoryId,eff.position);

					if (wt_error < best_error)
					{
						best_index = i;
						best_error = wt_error;
						best_image = image;
					}
				}

				ErrorInfo other = (ErrorInfo)error_vec[best_index];
				s._x[other.position] = best_image.MemoryId;
				best_image.usable = false;

				error_vec.RemoveAt(best_index);

	
			}while (error_vec.Count > 0);

			
			
		}

		private void TagAsNotUsableExpect(int _i,int _j,int[,] x)
		{
			for (int i=0;i<x.GetLength(0);i++)
			{
				for (int j=0;j<x.GetLength(1);j++)
				{
					if ((i != _i) && (j != _j))
						((ImageLink)m_mosaic_info.DataBase[x[i,j]]).usable = false;
				}
			}
		}

		private void TagAsUsable(int[] x,bool p_usable)
		{
			for (int i=0;i<x.Length;i++)
				((ImageLink)m_mosaic_info.DataBase[x[i]]).usable = p_usable;
		}

		public override void EvaluateSolution(ISolution sol)
		{
			IMSolution s = (IMSolution)sol;
			// Recomputes every per-block error through K and stores their sum as Value.
			double value = 0.0;

			for (int i=0;i<s._x.Length;i++)
			{
				s.errors[i] = K(s._x[i],i);
				value += s.errors[i];
			}

			s.Value = value;
		}
		#endregion

		#region additional stuff

		internal double K(int item,int i)
		{
			// Argument order is image index, then block position.
			KArgument ka = new KArgument(item,i);

			object o =  k_hash[ka];
			
			// Cached pairs return at once; otherwise the distance is computed once and stored, so
			// repeated calls for the same pair cost one hash lookup.
			if (o != null) return (double)o;

			int idx = i;
			ImageBlockInfo block = (ImageBlockInfo)m_BlockList[idx];

			ImageLink image = (ImageLink)m_mosaic_info.DataBase[item];
			double retvalue = block.Distance(image.m_info,double.MaxValue);
			k_hash.Add(ka,retvalue);

			return retvalue;
		}

		#endregion


		#region Miscellaneus

		private void WriteSolutionsValues()
		{
			System.IO.StreamWriter file = System.IO.File.CreateText("C:\\imosaic_solutions_values.txt");
			
			for (int i=0;i<m_solution_values.Length;i++)
				file.WriteLine(m_solution_values[i].ToString());

			file.Close();
		}

		public IMSolution GenerateSolutions(int n)
		{
			// Builds n randomized constructions without local optimization, records their values
			// and returns the first; n must be at least 1 or sol[0] throws.
			IMSolution[] sol = new IMSolution[n];
			m_solution_values = new double[sol.Length];

			for (int i=0;i<n;i++)
			{
				sol[i] = (IMSolution)NewSolution();
				m_solution_values[i] = sol[i].Value;
			}

			WriteSolutionsValues();

			return sol[0];
		}
		public IMSolution Minimize_MultiStart(int n,int max_local_iterations)
		{
			DateTime inicial = DateTime.Now;

			IMSolution[] s = new IMSolution[n];
			for (int i=0;i<n;i++)
			{
				s[i] = (IMSolution)NewSolution();
				// Set on each pass; the new limit stays in effect after this method returns.
				p_LocalMaxIterations = max_local_iterations;
				s[i] = (IMSolution)LocalOptimization(s[i]);
			}

			Array.Sort(s);

			double[,] d = base.CalculateDistanceMatrix(s);
			Console.WriteLine("Optimal Solution Value=" + s[0].Value);
			
			DateTime final = DateTime.Now;
			TimeSpan ts = final - inicial;
			Console.WriteLine("Running time=" + ts.TotalSeconds);

			m_solution_values = new double[s.Length];
			for (int i=0;i<m_solution_values.Length;i++)
				m_solution_values[i] = s[i].Value;

			WriteSolutionsValues();

			return s[0];
		}

		#endregion

		#region AMPL Interface

		private double[,] CalculateCostMatrix()
		{
			int N = m_mosaic_info.DataBase.Count;
			int M = m_BlockList.Count;
			// Rows are blocks and columns are images, so every pair is passed through K.
			double[,] C = new double[M,N];
	
			for (int i=0;i<M;i++)
			{
				Console.WriteLine("calculating i="+i);
				for (int j=0;j<N;j++)
					C[i,j] = K(j,i);
			}

			return C;
		}


		public IMSolution ImportAMPLSolution(string filename)
		{
			System.IO.StreamReader sr = System.IO.File.OpenText(filename);
			string text = sr.ReadToEnd();
			sr.Close();
			IMSolution s = new IMSolution(m_solution_size);
			int M=m_solution_size.Height * m_solution_size.Width;
			int count=0;
			for (int i=0;i<M;i++)
			{
				
				for (int j=0;j<m_mosaic_info.DataBase.Count;j++)
				{
					
					// The variable for block i and image j is the single character at offset
					// 2*count, count = i*N + j; with N = 3, block 1 image 2 is count 5 at offset
					// 10.
					int ampl_var = int.Parse(new String(text[2*count],1));
					
					// A later 1 for the same block replaces an earlier one; Value and errors are
					// not computed here.
					if (ampl_var == 1)
						s._x[i] = j;	
				
					count++;
				}
			}

			return s;


		}
		public bool ExportAMPLDatFile(string filename)
		{
			//Calculate Costs
			double[,] C = CalculateCostMatrix();

			System.IO.StreamWriter sw = System.IO.File.CreateText(filename);

			int M = C.GetLength(0);
			int N = C.GetLength(1);

			// Writes the sizes and then one 1-based block, image, cost triple per line, so C[0,4]
			// appears as row 1, column 5.
			sw.WriteLine("param I:=" + M + ";");
			sw.WriteLine("param J:=" + N + ";");
			sw.WriteLine("param c:=");
			for (int i=0;i<M;i++)
			{
				Console.WriteLine("writing i="+i);
				for (int j=0;j<N;j++)
					sw.WriteLine((i+1) + "\t" + (j+1) + "\t" + C[i,j]);
			}

			sw.WriteLine(";");
			sw.Close();

			return true;
		}

		#endregion
	
	}
}
