/*
 * Converts System.Drawing colors to CIE XYZ and CIE L*a*b*, and blends colors linearly.
 * RGBToCIELab goes from RGB to XYZ through a fixed 3×3 matrix, then to Lab against the reference
 * white. It memoizes each result in a static table keyed by Color, so later calls for the same
 * color return the same cached array; changing that array alters later results for that color.
 */
using System;
using System.Drawing;
using System.Collections;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ColorTransform.
	/// </summary>
	public class ColorTransform
	{
		static double[,] RGBToXYZMatrix;
		static float[] XYZReferenceWhite;
		static Hashtable RGBToCIELabTable;

		static ColorTransform()
		{
			RGBToCIELabTable = new Hashtable(1153);
			// Rows give X, Y and Z as weighted sums of R, G and B scaled to 0..1, the linear RGB
			// to XYZ matrix for sRGB primaries.
			RGBToXYZMatrix = new double[3,3];
			RGBToXYZMatrix[0,0]=0.412453;
			RGBToXYZMatrix[0,1]=0.357580;
			RGBToXYZMatrix[0,2]=0.180423;
			RGBToXYZMatrix[1,0]=0.212671;
			RGBToXYZMatrix[1,1]=0.715160;
			RGBToXYZMatrix[1,2]=0.072169;
			RGBToXYZMatrix[2,0]=0.019334;
			RGBToXYZMatrix[2,1]=0.119193;
			RGBToXYZMatrix[2,2]=0.950227;
			XYZReferenceWhite = new float[3];
			XYZReferenceWhite[0]=1;
			XYZReferenceWhite[1]=1;
			XYZReferenceWhite[2]=1;
		}

		public static float[] RGBToXYZ(Color s)
		{
			float[] srgb = new float[3];
			srgb[0]=s.R/255F; srgb[1]=s.G/255F; srgb[2]=s.B/255F;
			float[] dxyz = MatrixOp.Mult(RGBToXYZMatrix,srgb);
			return dxyz;
		}

		public static float[] XYZToCIELab(float[] xyz)
		{
			float[] cie = new float[3];
			float L,a,b;
			float Xo = XYZReferenceWhite[0], Yo = XYZReferenceWhite[1], Zo = XYZReferenceWhite[2];
			float X = xyz[0], Y = xyz[1], Z = xyz[2];

			// Above 0.008856 L follows the cube-root curve, and at or below it the linear segment
			// is used; Y/Yo = 1 gives L = 100.
			if ((Y/Yo)>0.008856)
			{
				L=(float)(116*Math.Pow(Y/Yo,1.0/3.0)-16);
			}else{
				L=(float)(903.3*(Y/Yo));
			}
			a=(float)(500*(CIELabF((float)(X/Xo))-CIELabF((float)(Y/Yo))));
			b=(float)(200*(CIELabF((float)(Y/Yo))-CIELabF((float)(Z/Zo))));
			cie[0]=L; cie[1]=a; cie[2]=b;
			return cie;
		}

		private static float CIELabF(double t)
		{
			// Uses the same threshold: cube root above it and 7.787·t + 16/116 below, so a and b
			// are scaled differences of these values.
			if (t>0.008856){
				return (float)Math.Pow(t,1.0/3.0);
			}else{
				return (float)(7.787*t+16.0/116.0);
			}
		}

		public static float[] RGBToCIELab(Color s)
		{
			float[] cie = (float[])RGBToCIELabTable[s];
			if (cie!=null)
				return cie;
			float[] xyz = RGBToXYZ(s);
			cie = XYZToCIELab(xyz);
			RGBToCIELabTable.Add(s, cie);
			return cie;
		}

		public static uint RGBToInt(Color s)
		{
			// Packs the channels into one integer with R lowest: (1, 2, 3) gives 1 + 512 + 196608
			// = 197121.
			return (uint)s.R+(uint)s.G*256+(uint)s.B*256*256;
		}

		public static Color ConvexCombination(Color Source, Color Target, double p)
		{
			// Moves p of the way from Source to Target per channel and truncates: R 100 to 200
			// with p 0.25 gives 125. A p outside 0..1 can push a channel past 0..255, which
			// Color.FromArgb rejects. The result is always opaque.
			double R = (Source.R + (Target.R - Source.R) * p);
			double G = (Source.G + (Target.G - Source.G) * p);
			double B = (Source.B + (Target.B - Source.B) * p);
			return Color.FromArgb((int)R, (int)G, (int)B);
		}

		public static Color ConvexCombination(Color TX0Y0, Color TX1Y0, 
			Color TX0Y1, Color TX1Y1, double p0, double p1)
		{
			// Bilinear blend: p0 interpolates along x in the top and bottom pairs, then p1 blends
			// those two results; each step truncates.
			Color C1 = ConvexCombination(TX0Y0, TX1Y0, p0);
			Color C2 = ConvexCombination(TX0Y1, TX1Y1, p0);
			return ConvexCombination(C1, C2, p1);
		}
	}
}
