using System;

namespace PowerSTAT
{
	/// <summary>
	/// Holds one Tafel fit's outcome for TafelFit: the fit parameters [Icorr, Ecorr, ba, bc]
	/// (current in A, potential in V, betas in V per decade) and the Levenberg-Marquardt figures
	/// that came with them, and turns the parameters into Ecorr, Icorr and the two betas.
	/// </summary>
	public class TafelResults
	{
		/// <summary>
		/// The model the parameters belong to. sg_avgcal: Stern-Geary,
		/// I = Icorr * (10^((E - Ecorr) / ba) - 10^(-(E - Ecorr) / bc)), started from AvgCal's
		/// averaged estimates.
		/// </summary>
		public enum eMETHOD
		{
			sg_avgcal = 0,
		}

		private double[] m_aFitParam = new double[4];
		private double[] m_aFitParamUnc = new double[4];
		private double[] m_aBeta;
		private double m_dReducedChiSquare;
		private int m_nMarqIterations;
		private double m_dLamda;
		private int m_nTotalParam;
		private int m_nPeaks;
		private int m_nParam;
		private double m_dGrossCounts;
		private double m_dStartXValue;
		private double m_dEndXValue;
		private eMETHOD m_eMethod = eMETHOD.sg_avgcal;
		private bool m_bFitFailed;

		private double m_dEcorr;
		private double m_dIcorr;
		private double m_dBetaAnodic;
		private double m_dBetaCathodic;

		/// <summary>
		/// Stores a copy of a new fit's parameters. A new fit counts as failed until its caller
		/// accepts it with SetFitFailed(false).
		/// </summary>
		public void SetFitParam(double[] aFitParam)
		{
			m_aFitParam = (double[])aFitParam.Clone();
			m_bFitFailed = true;
		}

		public double[] GetFitParam()
		{
			return m_aFitParam;
		}

		public void SetFitParamUnc(double[] aFitParamUnc)
		{
			m_aFitParamUnc = (double[])aFitParamUnc.Clone();
		}

		public void SetReducedChiSquare(double dReducedChiSquare)
		{
			m_dReducedChiSquare = dReducedChiSquare;
		}

		public double GetReducedChiSquare()
		{
			return m_dReducedChiSquare;
		}

		public void SetMarqIterations(int nMarqIterations)
		{
			m_nMarqIterations = nMarqIterations;
		}

		public void SetLamda(double dLamda)
		{
			m_dLamda = dLamda;
		}

		public void SetBeta(double[] aBeta)
		{
			m_aBeta = aBeta == null ? null : (double[])aBeta.Clone();
		}

		public void SetTotalParam(int nTotalParam)
		{
			m_nTotalParam = nTotalParam;
		}

		public void SetNPeaks(int nPeaks)
		{
			m_nPeaks = nPeaks;
		}

		public void SetNParam(int nParam)
		{
			m_nParam = nParam;
		}

		public void SetGrossCounts(double dGrossCounts)
		{
			m_dGrossCounts = dGrossCounts;
		}

		/// <summary>
		/// The first potential of the fitted range (V).
		/// </summary>
		public void SetStartXValue(double dStartXValue)
		{
			m_dStartXValue = dStartXValue;
		}

		public double GetStartXValue()
		{
			return m_dStartXValue;
		}

		/// <summary>
		/// The last potential of the fitted range (V).
		/// </summary>
		public void SetEndXValue(double dEndXValue)
		{
			m_dEndXValue = dEndXValue;
		}

		public double GetEndXValue()
		{
			return m_dEndXValue;
		}

		public void SetMethod(eMETHOD eMethod)
		{
			m_eMethod = eMethod;
		}

		public eMETHOD GetMethod()
		{
			return m_eMethod;
		}

		public void SetFitFailed(bool bFitFailed)
		{
			m_bFitFailed = bFitFailed;
		}

		public bool GetFitFailed()
		{
			return m_bFitFailed;
		}

		/// <summary>
		/// Takes Icorr, Ecorr and the betas from the fit parameters [Icorr, Ecorr, ba, bc].
		/// </summary>
		public void CalculateTafelParameters()
		{
			m_dIcorr = m_aFitParam[0];
			m_dEcorr = m_aFitParam[1];
			m_dBetaAnodic = m_aFitParam[2];
			m_dBetaCathodic = m_aFitParam[3];
		}

		public double GetEcorr()
		{
			return m_dEcorr;
		}

		public double GetIcorr()
		{
			return m_dIcorr;
		}

		public double GetBetaAnodic()
		{
			return m_dBetaAnodic;
		}

		public double GetBetaCathodic()
		{
			return m_dBetaCathodic;
		}

		/// <summary>
		/// The Tafel line of one branch as E = slope * log10(I) + intercept; both lines pass
		/// through (log10 Icorr, Ecorr). Anodic: slope ba. Cathodic: slope -bc.
		/// </summary>
		public void CalculateBetaLine(ref double dSlope, ref double dIntercept, bool bCathodic)
		{
			double dLogIcorr = Math.Log10(Math.Abs(m_dIcorr));
			if (bCathodic)
			{
				dSlope = -m_dBetaCathodic;
			}
			else
			{
				dSlope = m_dBetaAnodic;
			}
			dIntercept = m_dEcorr - dSlope * dLogIcorr;
		}

		/// <summary>
		/// Takes the parameters [Icorr, Ecorr, ba, bc] found from the dragged Tafel lines as the
		/// results, and as the parameters the fitted curve is drawn from.
		/// </summary>
		public void TranslateManualFitResults(double[] aFitParam)
		{
			m_aFitParam = (double[])aFitParam.Clone();
			CalculateTafelParameters();
		}
	}
}
