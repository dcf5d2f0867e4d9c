/*
 * Shared state for the initial Stern-Geary estimates, taken from potential list m_x and current
 * list m_y. ValidateRegions picks the Ecorr point. Derived Calculate methods use
 * FindAnodicCathodicRegions to find each branch and ConvertParameters to publish the result.
 */
using System;
using System.Collections;

namespace PowerSTAT
{
	public class InitCalBase
	{
		protected ArrayList m_x;
		protected ArrayList m_y;
		protected ArrayList m_s;
		protected bool m_bCan;
		protected double m_dEcorr;
		protected double m_dIcorr;
		protected double m_dBeta_a;
		protected double m_dBeta_c;
		protected int m_iPosEcorr;
		private double[] m_SGFitParams=new double[4];
		private double[] m_ModifiedSGFitParams=new double[4];

		public InitCalBase(ArrayList x, ArrayList y, ArrayList s)
		{
			m_x=x;
			m_y=y;
			m_s=s;
			for(int i=0; i<4; i++)
				m_SGFitParams[i]=0.0;
		}

		public virtual bool ValidateRegions()
		{
			FindEcorr();
			return true;
		}

		private void FindEcorr()
		{
			double ecorr=0.0;
			m_iPosEcorr=-1;
			double minCurrent=1e+09;
			int posEcorr=0;
			int count=m_x.Count;
			for(int i=0; i<count; i++)
			{
				// The strict comparison keeps the first of equal minima, and a point qualifies
				// only below 1e9. An empty list leaves index 0 and Ecorr 0.
				if(Math.Abs(Convert.ToDouble(m_y[i]))<minCurrent)
				{
					minCurrent=Math.Abs(Convert.ToDouble(m_y[i]));
					posEcorr=i;
					ecorr=Convert.ToDouble(m_x[i]);
				}
			}
			m_iPosEcorr=posEcorr;
			m_dEcorr=ecorr;
		}

		protected void FindAnodicCathodicRegions(ref int iAnodic, ref int iCathodic)
		{
			iAnodic=-1;
			iCathodic=-1;
			int count=m_x.Count;
			if(count<0 || m_iPosEcorr<=-1)
				return;

			// iCathodic ends as the last index up to Ecorr that lies at least 0.02 below it. The
			// downward loop leaves iAnodic as the first index after Ecorr at least 0.02 above it.
			// Example: Ecorr 0 at index 5 with potentials 0.025 apart gives iCathodic 4 and
			// iAnodic 6.
			for(int i=0; i<=m_iPosEcorr; i++)
			{
				double potential=Convert.ToDouble(m_x[i]);
				if(potential<=m_dEcorr-0.02)
					iCathodic=i;
			}

			for(int i=count-1; i>=m_iPosEcorr+1; i--)
			{
				double potential=Convert.ToDouble(m_x[i]);
				if(potential>=m_dEcorr+0.02)
					iAnodic=i;
			}
		}

		protected bool ConvertParameters()
		{
			bool converted=false;
			if(m_dIcorr>0.0 && m_dBeta_a>0.0 && m_dBeta_c>0.0)
			{
				m_SGFitParams[0]=m_dIcorr;
				m_SGFitParams[1]=m_dEcorr;
				m_SGFitParams[2]=m_dBeta_a;
				m_SGFitParams[3]=m_dBeta_c;
				// Turns each beta into an exponent ln10/beta and sets the prefactors so that
				// [0]*exp([1]*Ecorr) and [2]*exp(-[3]*Ecorr) both equal Icorr.
				m_ModifiedSGFitParams[1]=2.302585093/m_dBeta_a;
				m_ModifiedSGFitParams[0]=m_dIcorr*Math.Exp(-m_dEcorr*m_ModifiedSGFitParams[1]);
				m_ModifiedSGFitParams[3]=2.302585093/m_dBeta_c;
				m_ModifiedSGFitParams[2]=m_dIcorr*Math.Exp(m_dEcorr*m_ModifiedSGFitParams[3]);
				converted=true;
			}
			return converted;
		}

		public virtual bool CanCalculate()
		{
			return m_bCan;
		}

		public virtual void SetCanCalculate(bool b)
		{
			m_bCan=b;
		}

		public virtual bool Calculate()
		{
			return false;
		}

		public double[] GetSternGearyParameters()
		{
			// Returns the stored array itself, which is all zeros until ConvertParameters
			// succeeds.
			return m_SGFitParams;
		}

		public double[] GetModifiedSternGearyParameters()
		{
			return m_ModifiedSGFitParams;
		}
	}
}
