/*
 * Describes an image block by its mean color and measures color distance between blocks. Only the
 * RGB mean is serialized. The CIELab form is recomputed by Init, so Init must run after loading,
 * as FileDB.FromFile does. The static UseCIELABMetrics switch, shared by all instances, selects
 * CIELab distance or squared RGB distance.
 */
using System;
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ImageBlockInfo.
	/// </summary>
	/// 
	[Serializable]
	public class ImageBlockInfo
	{
		[NonSerialized]
		public static bool UseCIELABMetrics = true;
		protected Color m_Mean;
		[NonSerialized]
		protected float[] m_CIELabMean;
		[NonSerialized]
		public int x;
		[NonSerialized]
		public int y;
		[NonSerialized]
		public int index;
		
		public void Init()
		{
			m_CIELabMean = ColorTransform.RGBToCIELab(m_Mean);
		}
		
		public ImageBlockInfo()
		{
			Init();
		}

		public ImageBlockInfo(Color p_Mean)
		{
			m_Mean = p_Mean;
			Init();
		}

		public virtual void OnDeserialization(object sender)
		{
			m_CIELabMean = ColorTransform.RGBToCIELab(m_Mean);
		}

		/// <summary>
		/// Calculates the distance between this ImageBlockInfo
		/// and another one.
		/// </summary>
		public virtual double Distance(ImageBlockInfo Other, double max_error)
		{
			if (UseCIELABMetrics)
			{
				return MatrixOp.Distance(CIELabMean, Other.CIELabMean);
			}

			// With the switch off, the static overload reads the flag again and returns the
			// squared RGB distance.
			return Distance(m_Mean, Other.Mean);
		}

		public static double Distance(Color c1, Color c2)
		{
			if (UseCIELABMetrics)
			{
				float[] cie1 = ColorTransform.RGBToCIELab(c1);
				float[] cie2 = ColorTransform.RGBToCIELab(c2);
				return MatrixOp.Distance(cie1, cie2);
			}
			// Squared RGB distance with no root: (10,0,0) against (13,4,0) gives 9 + 16 = 25.
			double a = c1.R - c2.R;
			double b = c1.G - c2.G;
			double c = c1.B - c2.B;
			return a * a + b * b + c * c;
		}

		//__Properties_______
		public Color Mean
		{
			get { return m_Mean; }
		}

		public float[] CIELabMean
		{
			get { return m_CIELabMean; }
		}
		//______________________

		public override string ToString()
		{
			return Mean.ToString();
		}

	}
}
