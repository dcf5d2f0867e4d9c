/*
 * Estimates corrosion current and the anodic and cathodic Tafel slopes by averaging two-point
 * estimates taken along the curve on each side of Ecorr. ValidateRegions must run first, because
 * it sets the Ecorr point and m_bCan, and Calculate checks both. Each adjacent pair of points
 * gives a slope and an extrapolated current, and the usable ones are averaged for each side. A
 * side with no usable pair borrows the other side's values, and ConvertParameters stores the
 * result.
 */
using System;
using System.Collections;

namespace PowerSTAT
{
	public class AvgCal : InitCalBase
	{
		public AvgCal(ArrayList x, ArrayList y, ArrayList s):base(x, y, s)
		{
		}

		public override bool Calculate()
		{
			bool result=false;
			if(!m_bCan)
				return result;

			int anodic=-1;
			int cathodic=-1;
			FindAnodicCathodicRegions(ref anodic, ref cathodic);
			if(anodic<=-1 && cathodic<=-1)
			{
				m_bCan=false;
				return false;
			}

			int count=m_x.Count;
			// With no cathodic region found, the cathodic pairs run up to the Ecorr point.
			if(cathodic<=-1)
				cathodic=m_iPosEcorr;

			double current0=0.0;
			double current1=0.0;
			double potential0=0.0;
			double potential1=0.0;
			double betaA=0.0;
			double betaC=0.0;
			double icorrA=0.0;
			double icorrC=0.0;
			double sumIcorrA=0.0;
			double sumIcorrC=0.0;
			int used=0;

			if(cathodic>0)
			{
				try
				{
					used=0;
					for(int i=0; i<cathodic; i++)
					{
						current0=Convert.ToDouble(m_y[i]);
						current1=Convert.ToDouble(m_y[i+1]);
						potential0=Convert.ToDouble(m_x[i]);
						potential1=Convert.ToDouble(m_x[i+1]);
						if(current1!=0.0 && current0!=0.0 && Math.Abs(current0/current1)!=1.0)
						{
							// 2.3025851 is ln 10. Example: E0 = -0.2, E1 = -0.1, I0 = -1e-4, I1 =
							// -1e-5 and Ecorr = 0 give betaC = 0.1 and icorrC = 1e-4 * e^(-4.605)
							// = 1e-6.
							betaC=-2.3025851*(potential1-potential0)/Math.Log(Math.Abs(current1/current0));
							icorrC=Math.Abs(current0*Math.Exp(2.3025851*(potential0-m_dEcorr)/betaC));
							// Only pairs giving a positive slope and a positive current count
							// toward the averages.
							if(icorrC>0.0 && betaC>0.0)
							{
								m_dBeta_c+=betaC;
								sumIcorrC+=icorrC;
								used++;
							}
						}
					}
				}
				catch(Exception)
				{
				}
				if(used>0)
				{
					m_dBeta_c/=used;
					sumIcorrC/=used;
				}
			}

			used=0;
			if(anodic>0)
			{
				for(int i=anodic; i<count-1; i++)
				{
					current0=Convert.ToDouble(m_y[i]);
					current1=Convert.ToDouble(m_y[i+1]);
					potential0=Convert.ToDouble(m_x[i]);
					potential1=Convert.ToDouble(m_x[i+1]);
					if(current1!=0.0 && current0!=0.0 && Math.Abs(current0/current1)!=1.0)
					{
						betaA=2.3025851*(potential1-potential0)/Math.Log(Math.Abs(current1/current0));
						icorrA=Math.Abs(current0*Math.Exp(-2.3025851*(potential0-m_dEcorr)/betaA));
						if(betaA>0.0 && icorrA>0.0)
						{
							m_dBeta_a+=betaA;
							sumIcorrA+=icorrA;
							used++;
						}
					}
				}
				if(used>0)
				{
					m_dBeta_a/=used;
					sumIcorrA/=used;
				}
			}

			// A side with no usable pair leaves its sum at zero, so Icorr then comes from the
			// other side alone.
			if(sumIcorrA==0.0)
				sumIcorrA=sumIcorrC;
			else if(sumIcorrC==0.0)
				sumIcorrC=sumIcorrA;
			m_dIcorr=(sumIcorrA+sumIcorrC)/2.0;

			if(m_dBeta_a==0.0)
				m_dBeta_a=m_dBeta_c;
			else if(m_dBeta_c==0.0)
				m_dBeta_c=m_dBeta_a;

			return ConvertParameters();
		}

		public override bool ValidateRegions()
		{
			base.ValidateRegions();
			if(m_iPosEcorr>m_x.Count || m_iPosEcorr<=-1)
				m_bCan=false;
			else
				m_bCan=true;
			return m_bCan;
		}
	}
}
