/*
 * Estimates the corrosion current and the two Tafel slopes of a polarization curve by averaging
 * slopes taken between neighbouring points on each branch. ValidateRegions must run first: it
 * finds the corrosion point through the base class and sets the flag that Calculate checks.
 * Calculate then gets the branch limits from FindAnodicCathodicRegions and scores each
 * neighbouring pair on both branches. It averages the slopes, and the currents scaled back to the
 * corrosion potential, and passes the results to ConvertParameters.
 */
using System;
using System.Collections;

namespace PowerSTAT
{
	public class AvgCal : InitCalBase
	{
		public AvgCal(ArrayList x, ArrayList y, ArrayList s) : base(x, y,s)
		{
		}

		public override bool Calculate()
		{
			bool b = false;

			if(!m_bCan)
			{
				return b;
			}

			int iAnodic = -1;
			int iCathodic = -1;

			FindAnodicCathodicRegions(ref iAnodic, ref iCathodic);
			// Neither branch has a point 0.02 away from the corrosion potential, so the flag is
			// cleared and nothing is fitted.
			if(iAnodic <= -1 && iCathodic <= -1)
			{
				m_bCan = false;
				return false;
			}

			int j = m_x.Count;

			//do a tafel plot on the cathodic data
			if(iCathodic <= -1)
				iCathodic = m_iPosEcorr;

			#region caluclate cathodic branch slope
			double y1,y2,x1,x2,Slope,dExpValue,dCathodicExpSum=0.0,dAnodicExpSum=0.0;
			y1 = y2 = x1 = x2 = 0.0;
			int iIndex=0;
			
			// The pairs (i, i+1) for i below iCathodic are used, so an index of 0 leaves no pair
			// and the branch is skipped.
			if(iCathodic > 0)
			{
				// Any exception from a conversion or an index ends the cathodic loop early and
				// keeps the pairs accepted so far.
				try
				{
					iIndex = 0;
					for(int i=0; i<iCathodic;i++)
					{
						y1 = Convert.ToDouble(m_y[i]);
						y2 = Convert.ToDouble(m_y[i+1]);
						x1 = Convert.ToDouble(m_x[i]);
						x2 = Convert.ToDouble(m_x[i+1]);
						if(y2 != 0.0 && y1 != 0.0 && Math.Abs(y1/y2) != 1.0)
						{
							// Example: x1=-0.30, x2=-0.29, y1=1e-4 and y2=1e-5 give Slope =
							// -2.3025851*0.01/ln(0.1) = 0.01 per decade, and with Ecorr=-0.25 the
							// scaled current is 1e-4*10^-5 = 1e-9.
							Slope = (-2.3025851*(x2-x1) / Math.Log(Math.Abs(y2/y1)));
							// The current is scaled back to Ecorr with the factor
							// 10^((E-Ecorr)/Slope) from the pair's slope; only positive results
							// count toward the average.
							dExpValue =  Math.Abs(y1 * Math.Exp(2.3025851*(x1-m_dEcorr)/Slope));
							if (dExpValue>0.0 && Slope>0.0)
							{
								m_dBeta_c += Slope;
								dCathodicExpSum += dExpValue;
								iIndex++;
							}
						}
					}
				}
				catch(Exception)
				{
				}
				// Slope and scaled current are averaged over the accepted pairs only; if no pair
				// was accepted the sums are left undivided.
				if (iIndex>0)
				{
					m_dBeta_c /= iIndex;
					dCathodicExpSum /= iIndex;
				}
			}
			#endregion
			#region calculate anodic branch slope
			iIndex=0;
			
			if(iAnodic > 0)
			{
				// The anodic pairs run from iAnodic to the last point with the signs mirrored, so
				// the slope is positive when current grows with potential and the exponent scales
				// the current back down to Ecorr.
				for(int i=iAnodic; i< (j-1);i++)
				{
					y1 = Convert.ToDouble(m_y[i]);
					y2 = Convert.ToDouble(m_y[i+1]);
					x1 = Convert.ToDouble(m_x[i]);
					x2 = Convert.ToDouble(m_x[i+1]);
					if(y2 != 0.0 && y1 != 0.0 && Math.Abs(y1/y2) != 1.0)
					{
						Slope = (2.3025851*(x2-x1) / Math.Log(Math.Abs(y2/y1)));
						dExpValue =  Math.Abs(y1 * Math.Exp(-2.3025851*(x1-m_dEcorr)/Slope));
						if (dExpValue>0.0 && Slope>0.0)
						{
							m_dBeta_a += Slope;
							dAnodicExpSum += dExpValue;
							iIndex++;
						}
					}
				}
				if (iIndex>0)
				{
					m_dBeta_a /= iIndex;
					dAnodicExpSum /= iIndex;
				}
			}
			#endregion
			#region calculate Icorr
			// If one branch accepted no pairs, its average is copied from the other branch, so
			// Icorr is then that branch's value alone.
			if (dAnodicExpSum == 0.0)
				dAnodicExpSum = dCathodicExpSum;
			else if (dCathodicExpSum == 0.0)
				dCathodicExpSum = dAnodicExpSum;
			
			m_dIcorr = (dAnodicExpSum + dCathodicExpSum)/2.0;

			// The same fallback applies to the slopes, so ConvertParameters can still succeed with
			// only one usable branch.
			if(m_dBeta_a == 0.0)
				m_dBeta_a = m_dBeta_c;
			else if (m_dBeta_c == 0.0)
				m_dBeta_c = m_dBeta_a;
			#endregion

			return ConvertParameters();
		}
		public override bool ValidateRegions()
		{
			base.ValidateRegions();
			// The base search always yields an index, and for an empty list that index is 0, which
			// fails the Count test here.
			if(m_iPosEcorr >= m_x.Count || m_iPosEcorr <= -1)
				m_bCan = false;
			else
				m_bCan = true;

			return m_bCan;
		}
	}
}
