/*
 * Minimizes a function with the Nelder–Mead downhill simplex method. Minimize builds a simplex of
 * ndim+1 points around x0 and evaluates each one. amoeba then loops: it finds the best, worst and
 * second-worst vertices and reflects, expands, contracts or shrinks the worst one through amotry.
 * psum holds the per-coordinate sum of all vertices and must stay in step with p after every move.
 * Every evaluation goes through ObjectiveFunction so it can be counted against the NMAX budget.
 */
using System;

namespace Heuristics
{
    /// <summary>
    /// Objective to minimize: takes a point and returns its value.
    /// </summary>
    public delegate double ObjectiveF(double[] x);
    
    public class NM
    {                                                           
        /// <summary>
        /// Counts objective calls made through ObjectiveFunction and is reset to 0 at the start of
        /// each amoeba run, so the ndim+1 initial evaluations in Minimize are not counted.
        /// </summary>
        private int function_evaluation;
        private ObjectiveF m_objective;
        private int ndim;
        /// <summary>
        /// Evaluation budget, overwritten by each Minimize call; it is checked only at the top of a
        /// pass, and one pass can add up to ndim+2 evaluations past it.
        /// </summary>
        private double NMAX = 5000;												    
		/// <summary>
		/// Reflection, contraction and expansion factors, passed to amotry as -ALPHA, BETA and
		/// GAMMA.
		/// </summary>
		private double ALPHA = 1.0;														    
		private double BETA = 0.5;															    
		private double GAMMA = 2.0;												    

        public NM(int p_ndim,ObjectiveF p_objective)
        {
            m_objective = p_objective;
            ndim=p_ndim;
        }

        public double[] Minimize(double[] x0,int max_function_evaluation, double ftol, out double fvalue)
        {            		
        	int i,j,ihi;
        	double fmin;

            double[][] p = new double[ndim+1][];
		    double[] y = new double[ndim+1];

        	// Vertex i is x0 with 1 added to coordinate i, and the last vertex is x0 itself; for
        	// x0=(1,12) this gives (2,12), (1,13) and (1,12).
        	for (i=0;i<ndim+1;i++) {
        		p[i] = new double[ndim];
        		for (j=0;j<ndim;j++) p[i][j]=x0[j];	
        		if (i<ndim) p[i][i] ++;            				
                y[i]=ObjectiveFunction(p[i]);
        	}

            NMAX = max_function_evaluation;

            int val=amoeba(ref p,ref y, ftol) ;
            
            fmin=double.MaxValue;
            ihi=0;
            // Picks the lowest vertex whether amoeba converged or ran out of budget; the return
            // code is not used. Where no value is below double.MaxValue, the first vertex is kept.
            for (j=0;j<=ndim;j++) { 
                if (y[j]<fmin) { 																											
                    fmin=y[j];
                    ihi=j;                   
                }
            }

            fvalue = y[ihi];

            return p[ihi];																									        
        }              

        private int amoeba(ref double[][] p, ref double[] y, double ftol)
        {
            int i,ihi,ilo,inhi,j;
            int mpts=ndim+1;
            function_evaluation = 0;
            double ytry,rtol,sum,swap;
            // Column sums of the simplex: psum[j] is the sum of p[i][j] over all ndim+1 vertices.
            double[] psum = new double[ndim+1];
            
            for (j=0;j<ndim;j++)
            {
                sum=0;
                for (i=0;i<mpts;i++)
                    sum += p[i][j];
                psum[j]=sum;
            }

            while(true)
            {
                // Seeds ihi and inhi from the first two vertices and then scans them all, so that
                // ilo is the best vertex, ihi the worst and inhi the second worst.
                ilo=0;
                if (y[0]>y[1]) 
                {
                    ihi=0;
                    inhi=1;
                }
                else {
                        ihi=1;
                        inhi=0;
                    }
                for (i=0;i<mpts;i++) {
                    if (y[i]<y[ilo]) ilo=i;
                    if (y[i] > y[ihi]) {
                        inhi=ihi;
                        ihi=i;
                    } else
                        if (y[i] > y[inhi])
                            if (i != ihi) inhi=i;
                }
                
                // Relative spread between the worst and best values; for y values of 1.0 and 0.99
                // it is 2*0.01/1.99, about 0.01005.
                rtol=2*Math.Abs(y[ihi]-y[ilo])/(Math.Abs(y[ihi])+Math.Abs(y[ilo]));

                if (rtol<ftol)                                                                   
                    break;
                // Budget exhausted: the simplex is left as it stands, and Minimize still takes its
                // best vertex.
                if (function_evaluation>= NMAX)
                    return -1;
                // Reflects the worst vertex through the centroid of the others; if that beats the
                // best vertex, it tries to go twice as far.
                ytry=amotry(ref p,ref y,ref psum,ndim,ihi,-ALPHA);
                if (ytry <= y[ilo])
                    ytry=amotry(ref p,ref y,ref psum,ndim,ihi,GAMMA);
                else if (ytry>= y[inhi])
                {
                    double ysave=y[ihi];
                    ytry=amotry(ref p,ref y,ref psum,ndim,ihi,BETA);
                    // If the contraction did not beat the old worst value, every vertex except the
                    // best moves halfway toward the best one.
                    if (ytry>=ysave) {
                        for (i=0;i<mpts;i++) {
                            if (i != ilo) {
                                for (j=0;j<ndim;j++) {
                                    psum[j]=0.5*(p[i][j]+p[ilo][j]);
                                    p[i][j]=psum[j];
                                }
                                                                
                                // psum is used as scratch here to hold the new vertex, which is
                                // why the column sums are recomputed right after the shrink.
                                y[i] = ObjectiveFunction(psum);

                            }
                        }
                        for (j=0;j<ndim;j++)
                        {
                            sum=0;
                            for (i=0;i<mpts;i++)
                                sum += p[i][j];
                            psum[j]=sum;
                        }
                    }
                }
            }
            return 0;
        }

        private double ObjectiveFunction(double[] x)
        {
            function_evaluation++;
            return m_objective(x);
        }

        private double amotry(ref double[][] p, ref double[] y, ref double[] psum, 
            int ndim,int ihi, double fac)
        {
            int j;
            double fac1,fac2,ytry;
            double[] ptry = new double[ndim+1];
            
            // With n=ndim and centroid c of the vertices other than ihi, ptry = (1-fac)*c +
            // fac*p[ihi]. For the simplex (2,12), (1,13), (1,12) with worst vertex (1,13) and
            // fac=-1: psum=(4,37), fac1=1, fac2=2, so ptry=(2,11), the reflection
            // 2*(1.5,12)-(1,13).
            fac1=(1.0-fac)/ndim;
            fac2=fac1-fac;
            for (j=0;j<ndim;j++)
                ptry[j]=psum[j]*fac1-p[ihi][j]*fac2;
            ytry=ObjectiveFunction(ptry);
            // The trial point replaces the worst vertex only if it is strictly better, and psum is
            // updated by the difference rather than recomputed.
            if (ytry < y[ihi])
            {
                y[ihi]=ytry;
                for (j=0;j<ndim;j++) {
                    psum[j] += ptry[j]-p[ihi][j];
                    p[ihi][j]=ptry[j];
                }
            }
            return ytry;
        }


        /// <summary>
        /// Sphere function x0²+x1², minimum 0 at the origin.
        /// </summary>
        private static double ftest(double[] x)
        {
            return Math.Pow(x[0],2)+Math.Pow(x[1],2);
        }

        /// <summary>
        /// Runs the minimizer on the sphere from (1,12) with a budget of 1000 and ftol 0.001; the
        /// result is not used further.
        /// </summary>
        public static void Test()
        {
            NM n = new NM(2, new ObjectiveF(ftest));
            double[] x0=new double[2];
            x0[0]=1;
            x0[1]=12;
            double min;
            double[] res=n.Minimize(x0,1000, 0.001,out min);   //find the minimum function

        }
    }
}
