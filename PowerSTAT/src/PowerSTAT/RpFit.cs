/*
 * A line fit whose slope is used as polarization resistance for a Stern-Geary corrosion rate; it
 * also tracks the smallest and largest y added. Field initializers run before the base
 * constructor, so _dPotStart and _dPotEnd are ready when the constructor's Calculate adds points.
 */
using System;
using Microsoft.Win32;

namespace PowerSTAT
{
	public class RpFit : LineFit
	{
		private double _dDensity;
		private double _dEquivalentWeight;
		private double _dArea;
		protected double _dPotRmvStart;
		protected double _dPotRmvEnd;
		protected int _nRemoved;
		protected double _dPotStart=double.MaxValue;
		protected double _dPotEnd=-double.MaxValue;

		public RpFit(Axis XAxis, Axis YAxis, double[] x, double[] y, double dDensity, double dEquivalentWeight, double dArea):base(XAxis, YAxis, x, y)
		{
			_dDensity=dDensity;
			_dEquivalentWeight=dEquivalentWeight;
			_dArea=dArea;
		}

		public override void AddPoint(double x, double y)
		{
			if(y<_dPotStart)
				_dPotStart=y;
			if(y>_dPotEnd)
				_dPotEnd=y;
			base.AddPoint(x, y);
		}

		public override bool Calculate()
		{
			bool result=false;
			result=base.Calculate();
			return result;
		}

		protected override void Reset()
		{
			base.Reset();
			_dPotRmvStart=1000.0;
			_dPotRmvEnd=-1000.0;
			_nRemoved=0;
		}

		public double GetCorrosionRate()
		{
			// CreateSubKey opens or creates the key under the current user; a missing beta
			// defaults to 100 and is divided by 1000.
			RegistryKey key=Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
			double betaC=Convert.ToDouble(key.GetValue("CathodicBeta", "100"))/1000.0;
			double betaA=Convert.ToDouble(key.GetValue("AnodicBeta", "100"))/1000.0;
			key.Close();
			// With both betas at 0.1 and slope 1000: icorr = 0.01/2.3/1000/0.2 ≈ 2.17e-5.
			double icorr=betaA*betaC/2.3/_dSlope/(betaC+betaA);
			return CalculateCorrosionRate(icorr);
		}

		private double CalculateCorrosionRate(double dIcorr)
		{
			double rate=0.0;
			// The rate stays zero unless weight, area and density are all positive.
			if(_dEquivalentWeight>0.0 && _dArea>0.0 && _dDensity>0.0)
				rate=128700.0*_dEquivalentWeight*(dIcorr/_dArea)/_dDensity;
			return rate;
		}
	}
}
