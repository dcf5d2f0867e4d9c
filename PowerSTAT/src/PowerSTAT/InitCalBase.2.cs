/*
 * Holds the x and y lists of a polarization curve and the corrosion values that subclasses
 * estimate from them. FindEcorr, run from ValidateRegions, takes the point with the smallest
 * absolute y as the corrosion point. FindAnodicCathodicRegions then marks where each branch
 * starts, 0.02 away from that point in x. ConvertParameters packs a finished estimate into the two
 * arrays that the getters return, and the base Calculate does nothing and returns false.
 */
using System;
using System.Collections;
using Steema.TeeChart;

namespace PowerSTAT
{
	public class InitCalBase
	{
		protected System.Collections.ArrayList m_x;
		protected System.Collections.ArrayList m_y;
		protected System.Collections.ArrayList m_s;
		protected bool m_bCan;
		protected double m_dEcorr;
		protected double m_dIcorr;
		protected double m_dBeta_a;
		protected double m_dBeta_c;
		protected int m_iPosEcorr;
		/// <summary>
		/// ConvertParameters fills this array in the order Icorr, Ecorr, anodic beta, cathodic
		/// beta.
		/// </summary>
		private double[] m_SGFitParams = new double[4];
		private double[] m_ModifiedSGFitParams = new double[4];

		public InitCalBase(System.Collections.ArrayList x, System.Collections.ArrayList y, System.Collections.ArrayList s)
		{
			m_x = x;
			m_y = y;
			m_s = s;
			for(int i = 0; i < 4; i++)
			{
				m_SGFitParams[i] = 0.0;
			}

		}

		public virtual bool ValidateRegions()
		{
			FindEcorr();
			return true;
		}

		private void FindEcorr()
		{
			double d = 0.0;
			m_iPosEcorr = -1;
			// The comparison is strict, so the first of several equal minima wins; if no |y| is
			// below 1e9, index 0 is kept with Ecorr 0.0.
			double d1 = 1000000000.0;
			int i = 0;
			int j = m_x.Count;
			for(int k = 0; k < j; k++)
			{
				if(Math.Abs(Convert.ToDouble(m_y[k])) < d1)
				{
					d1 = Math.Abs(Convert.ToDouble(m_y[k]));
					i = k;
					d = Convert.ToDouble(m_x[k]);
				}
			}

			m_iPosEcorr = i;
			m_dEcorr = d;
		}

		protected void FindAnodicCathodicRegions(ref int iAnodic, ref int iCathodic)
		{
			iAnodic = -1;
			iCathodic = -1;

			int count = m_x.Count;
			// With no corrosion index both results stay at -1.
			if(count < 0 || m_iPosEcorr <= -1)
			{
				return;
			}

			// Scanning up to the corrosion index, the last x at or below Ecorr - 0.02 wins, which
			// for rising x is the cathodic point nearest the corrosion potential.
			for(int i = 0; i <= m_iPosEcorr; i++)
			{
				double d3 = Convert.ToDouble(m_x[i]);
				if(d3 <= (m_dEcorr - .02))
				{
					iCathodic = i;
				}
			}

			// The scan runs downward, so the final assignment is the lowest index above the
			// corrosion point with x at least Ecorr + 0.02.
			for(int i = (count - 1); i >= (m_iPosEcorr + 1); i--)
			{
				double d4 = Convert.ToDouble(m_x[i]);
				if(d4 >= (m_dEcorr + .02))
				{
					iAnodic = i;
				}
			}
		}

		protected bool ConvertParameters()
		{
			bool b = false;
			if (m_dIcorr > 0.0 && m_dBeta_a > 0.0 && m_dBeta_c > 0.0)
			{
				m_SGFitParams[0] = m_dIcorr;
				m_SGFitParams[1] = m_dEcorr;
				m_SGFitParams[2] = m_dBeta_a;
				m_SGFitParams[3] = m_dBeta_c;

				// The fit is rewritten as exponentials: anodic current = [0]*exp([1]*E) and
				// cathodic current = [2]*exp(-[3]*E), where [1] = ln10/beta_a, and the prefactors
				// make both equal Icorr at E = Ecorr; for beta_a = 0.1, [1] is about 23.03.
				m_ModifiedSGFitParams[1] = 2.3025850930000001 / m_dBeta_a;
				m_ModifiedSGFitParams[0] = m_dIcorr * Math.Exp(-1.0 * m_dEcorr * m_ModifiedSGFitParams[1]);

				m_ModifiedSGFitParams[3] = 2.3025850930000001 / m_dBeta_c;
				m_ModifiedSGFitParams[2] = m_dIcorr * Math.Exp(m_dEcorr * m_ModifiedSGFitParams[3]);

				b = true;
			}

			return b;
		}

		public virtual bool CanCalculate()
		{
			return m_bCan;
		}

		public virtual void SetCanCalculate(bool b)
		{
			m_bCan = b;
		}

		public virtual bool Calculate()
		{
			return false;
		}

		/// <summary>
		/// Returns the array itself, so a caller sees later updates and can change the stored
		/// values.
		/// </summary>
		public double[] GetSternGearyParameters()
		{
			return m_SGFitParams;
		}

		public double[] GetModifiedSternGearyParameters()
		{
			return m_ModifiedSGFitParams;
		}
	}
}
