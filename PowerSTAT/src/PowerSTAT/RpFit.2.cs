/*
 * Extends the line fit with material constants and turns the fitted slope into a corrosion rate.
 * AddPoint also records the lowest and highest y seen. GetCorrosionRate reads both beta values
 * from the registry, forms a corrosion current from them and the slope, and scales that current by
 * equivalent weight, area and density.
 */
using System;
using Steema.TeeChart;

using Microsoft.Win32;

namespace PowerSTAT
{
	public class RpFit : LineFit
	{
		private double _dDensity, _dEquivalentWeight, _dArea;

		/// <summary>
		/// These start at the extremes so that the first point sets both.
		/// </summary>
		protected double _dPotStart = double.MaxValue;
		protected double _dPotEnd = double.MinValue;

		protected double _dPotRmvStart;
		protected double _dPotRmvEnd;
		protected int _nRemoved;

		public RpFit(Axis XAxis, Axis YAxis, double[] x, double[] y, double dDensity, double dEquivalentWeight, double dArea) : base(XAxis, YAxis, x, y)
		{
			_dDensity = dDensity;
			_dEquivalentWeight = dEquivalentWeight;
			_dArea = dArea;
		}

		public override void AddPoint(double x, double y)
		{
			if(y<_dPotStart)
				_dPotStart = y;

			if(y>_dPotEnd)
				_dPotEnd = y;
		
			base.AddPoint(x,y);
		}
	
		public override bool Calculate()
		{
			bool bReturn = false;

			bReturn = base.Calculate();

			return bReturn;
		}

		protected override void Reset()
		{
			base.Reset();
			_dPotRmvStart = 1000;
			_dPotRmvEnd = -1000;
			_nRemoved = 0;
		}

		public double GetCorrosionRate()
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");

			// The stored values are divided by 1000, so the default "100" becomes 0.1;
			// CreateSubKey creates the key if it does not exist.
			double dCathodicBeta = Convert.ToDouble(key.GetValue("CathodicBeta", "100")) / 1000.0;
			double dAnodicBeta = Convert.ToDouble(key.GetValue("AnodicBeta", "100")) / 1000.0;
			key.Close();

			// With both betas at 0.1 and a slope of 1000, dIcorr = 0.01/2.30/1000/0.2 ≈ 2.17e-5.
			double dIcorr = (dAnodicBeta*dCathodicBeta)/2.30/_dSlope/(dCathodicBeta+dAnodicBeta);
			return CalculateCorrosionRate(dIcorr);
		}

		private double CalculateCorrosionRate(double dIcorr)
		{
			double dReturn = 0.0;

			// Any non-positive constant gives 0; with equivalent weight, area and density all 1,
			// the example gives 128700 × 2.17e-5 ≈ 2.80.
			if(_dEquivalentWeight > 0.0 && _dArea > 0.0 && _dDensity > 0.0)
				dReturn = 128700.0*_dEquivalentWeight*(dIcorr/_dArea)/ _dDensity;
		
			return dReturn;
		}
	}
}
