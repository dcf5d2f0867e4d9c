/*
 * Checks the graph's analysis classes against synthetic data whose answers follow in closed form:
 * straight lines, an exact half circle, linear polarization data, Butler-Volmer curves, a spiked
 * peak and a cubic for smoothing. Each fact builds its arrays and calls the class. It then checks
 * properties or fixed lines of the multi-line result text, which Num and Eng turn back into
 * numbers. The Rp fact reads user registry values, so its expected corrosion rate follows those
 * settings.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Microsoft.Win32;
using PowerSTAT;
using Xunit;

namespace PowerSTAT.Tests
{
	/// <summary>
	/// The graph's fits and smoothing, each called the way Graph.cs calls it, on data whose
	/// answer is known.
	/// </summary>
	public class AnalysisTests
	{
		/// <summary>
		/// Trims surrounding whitespace, then parses in the current culture, so the decimal
		/// separator follows the machine's settings. Text that is not a number throws
		/// FormatException, and the calling fact fails.
		/// </summary>
		private static double Num(string s)
		{
			return double.Parse(s.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture);
		}

		// Reads a SpecialFormatting.EngineeringNotation2 value such as "-400 mV" or "1 µA".
		private static double Eng(string s)
		{
			// The number ends at the first space, and the character after it is the prefix. With
			// no space, IndexOf gives -1 and Substring throws.
			int space = s.IndexOf(' ');
			double value = Num(s.Substring(0, space));
			char prefix = s[space + 1];
			// The prefix's position less 6, the index of the space, gives the power of 1000. For
			// "-400 mV", 'm' is at 5, so -400 × 10^-3 = -0.4. For "1 µA", 'µ' is at 4, giving
			// 1e-6.
			int index = "afpnµm kMGTPEZY".IndexOf(prefix);
			return value * Math.Pow(10, 3 * (index - 6));
		}

		[Fact]
		public void LineFitFindsSlopeAndInterceptsOfAStraightLine()
		{
			// Graph.cs passes the selected points as an n by 1 matrix and a vector.
			double[,] x = new double[10, 1];
			double[] y = new double[10];
			for (int i = 0; i < 10; i++)
			{
				// Ten points on y = 2x + 1 for x = 0 to 0.9, with no noise, so the fit is exact to
				// nine decimals.
				x[i, 0] = 0.1 * i;
				y[i] = 2.0 * x[i, 0] + 1.0;
			}
			LineAnalysis fit = new LineAnalysis(x, y, false, false, "V", "A", false);
			Assert.True(fit.Perform());
			Assert.Equal(2.0, fit.Slope, 9);
			Assert.Equal(1.0, fit.YIntercept, 9);
			// The X intercept is where 2x + 1 = 0, which is -1/2. An exact line gives a
			// correlation of 1.
			Assert.Equal(-0.5, fit.XIntercept, 9);
			Assert.Equal(1.0, fit.LinearCorrelationCoefficient, 9);
			// Graph.GetAnalysisResults reads the slope from line 3 and the point count from line 21.
			string[] lines = fit.Result().Split('\n');
			Assert.Equal(2.0, Num(lines[3]), 9);
			// The count is compared as text, so it must be written with no padding or trailing
			// characters.
			Assert.Equal("10", lines[21]);
		}

		[Fact]
		public void LineFitOnALogAxisFitsTheLogarithm()
		{
			double[,] x = new double[8, 1];
			double[] y = new double[8];
			for (int i = 0; i < 8; i++)
			{
				// x runs from -0.5 to -0.15. |y| = 10^(8x - 3) spans 1e-7 to about 6e-5, and
				// log10|y| = 8x - 3 is exactly linear.
				x[i, 0] = -0.5 + 0.05 * i;
				y[i] = -Math.Pow(10, 8.0 * x[i, 0] - 3.0);	// the sign is dropped before the log
			}
			// Only the fourth argument differs from the plain fit. The expected slope 8 and
			// intercept -3 are those of log10|y|.
			LineAnalysis fit = new LineAnalysis(x, y, false, true, "V", "A", false);
			Assert.True(fit.Perform());
			Assert.Equal(8.0, fit.Slope, 9);
			Assert.Equal(-3.0, fit.YIntercept, 9);
		}

		[Fact]
		public void CircleFitFindsCentreAndDiameterOfAnExactCircle()
		{
			double[] x = new double[12];
			double[] y = new double[12];
			for (int i = 0; i < 12; i++)
			{
				// Twelve angles from 0 to π, in eleven equal steps, put the points on the upper
				// half of the circle of radius 2 about (3, -1).
				double t = Math.PI * i / 11;
				x[i] = 3.0 + 2.0 * Math.Cos(t);
				y[i] = -1.0 + 2.0 * Math.Sin(t);
			}
			CircleFit fit = new CircleFit(new PowerSTAT.Axis(false, true, false), new PowerSTAT.Axis(false, true, false), x, y);
			string[] lines = fit.ToString().Split('\n');
			Assert.Equal(3.0, Num(lines[3]), 6);
			Assert.Equal(-1.0, Num(lines[5]), 6);
			Assert.Equal(4.0, Num(lines[7]), 6);
			Assert.Equal("12", lines[9]);
			// The centre is half a radius below the axis: a depression of 30 degrees.
			Assert.Equal(30.0, Num(lines[13].TrimEnd('°')), 3);
		}

		[Fact]
		public void CircleFitSkipsARepeatedPoint()
		{
			// A repeated point makes its triples collinear, which have no circumcentre.
			double[] x = new double[13];
			double[] y = new double[13];
			for (int i = 0; i < 12; i++)
			{
				double t = Math.PI * i / 11;
				x[i] = 3.0 + 2.0 * Math.Cos(t);
				y[i] = -1.0 + 2.0 * Math.Sin(t);
			}
			// The thirteenth point copies the twelfth (t = π), yet the centre and diameter come
			// out the same as without it.
			x[12] = x[11];
			y[12] = y[11];
			CircleFit fit = new CircleFit(new PowerSTAT.Axis(false, true, false), new PowerSTAT.Axis(false, true, false), x, y);
			string[] lines = fit.ToString().Split('\n');
			Assert.Equal(3.0, Num(lines[3]), 6);
			Assert.Equal(-1.0, Num(lines[5]), 6);
			Assert.Equal(4.0, Num(lines[7]), 6);
		}

		[Fact]
		public void CircleFitRefusesALogAxis()
		{
			double[] x = { 1, 2, 3, 4, 5 };
			double[] y = { 1, 3, 4, 3, 1 };
			// The X axis here has its first argument set true. Calculate returns false on it and
			// computes no fit.
			CircleFit fit = new CircleFit(new PowerSTAT.Axis(true, true, false), new PowerSTAT.Axis(false, true, false), x, y);
			Assert.False(fit.Calculate());
		}

		[Fact]
		public void RpFitGivesRpEcorrAndTheSternGearyCorrosionRate()
		{
			// A polarization resistance graph: current on X, potential on Y (Y independent).
			const double dRp = 1000.0, dEcorr = -0.45, dDensity = 7.87, dEqWeight = 27.92, dArea = 2.0;
			double[,] x = new double[10, 1];
			double[] y = new double[10];
			for (int i = 0; i < 10; i++)
			{
				x[i, 0] = -20e-6 + 4e-6 * i;
				y[i] = dEcorr + dRp * x[i, 0];
			}
			RPAnalysis fit = new RPAnalysis(x, y, false, false, "A", "V", true, dDensity, dEqWeight, dArea, false);
			Assert.True(fit.Perform());
			Assert.Equal(dRp, fit.Slope, 6);
			Assert.Equal(dEcorr, fit.YIntercept, 9);

			// The betas are the ones the program reads (mV, 100 when unset).
			RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\PAR\BRILAVEL");
			// CreateSubKey opens the key, or creates it if it is absent. GetValue falls back to
			// "100" mV for each beta and to false for the units flag, and the betas are divided
			// into volts.
			double ba = Convert.ToDouble(key.GetValue("AnodicBeta", "100")) / 1000;
			double bc = Convert.ToDouble(key.GetValue("CathodicBeta", "100")) / 1000;
			bool bMmpy = Convert.ToBoolean(key.GetValue("CorrosionRateUnits", false));
			key.Close();
			// With both betas at 0.1 V, Icorr = 0.01 / (2.3 × 1000 × 0.2) ≈ 21.7 µA. The rate is
			// then 128700 × 27.92 × (21.7e-6 / 2) / 7.87 ≈ 4.96 mpy.
			double dIcorr = ba * bc / (2.3 * dRp * (ba + bc));
			double dMpy = 128700 * dEqWeight * (dIcorr / dArea) / dDensity;

			string[] lines = fit.Result().Split('\n');
			string[] rate = lines[3].Split(' ');
			double dRate = bMmpy ? dMpy * 0.0254 : dMpy;
			Assert.InRange(Num(rate[0]), dRate * 0.999, dRate * 1.001);
			Assert.InRange(Eng(lines[9]), dIcorr * 0.999, dIcorr * 1.001);
		}

		[Fact]
		public void TafelFitRecoversTheButlerVolmerParameters()
		{
			const double dIcorr = 1e-6, dEcorr = -0.4, ba = 0.06, bc = 0.12;
			int n = 101;
			double[] E = new double[n];
			double[] I = new double[n];
			double[] absI = new double[n];
			for (int i = 0; i < n; i++)
			{
				E[i] = dEcorr - 0.25 + 0.005 * i;
				I[i] = dIcorr * (Math.Pow(10, (E[i] - dEcorr) / ba) - Math.Pow(10, -(E[i] - dEcorr) / bc));
				absI[i] = Math.Abs(I[i]);
			}
			// As Graph.cs does for a Tafel plot (|I| on a log X axis): Savitzky-Golay (10,10)
			// auto-smoothing of both axes, then the fit; the raw currents give the signs.
			double[] x = new SavitzkyGolayCalculator(10, 10).Add(absI, true);
			double[] y = new SavitzkyGolayCalculator(10, 10).Add(E, true);
			TafelFit fit = new TafelFit(new PowerSTAT.Axis(false, true, false), new PowerSTAT.Axis(true, true, false),
				x, y, 7.87, 27.92, 1.0, false, I, false, false);
			Assert.True(fit.DoFit());

			// Graph.GetAnalysisResults: E(I=0) on line 6, Icorr 8, cathodic beta 11, anodic 13.
			string[] lines = fit.ToString().Split('\n');
			// Ecorr must round to -0.40, and Icorr and each beta must fall within 5% of their true
			// values. These margins allow for the smoothing applied first.
			Assert.Equal(dEcorr, Eng(lines[6]), 2);
			Assert.InRange(Eng(lines[8]), dIcorr * 0.95, dIcorr * 1.05);
			Assert.InRange(Eng(lines[11]), bc * 0.95, bc * 1.05);
			Assert.InRange(Eng(lines[13]), ba * 0.95, ba * 1.05);
		}

		[Fact]
		public void AvgCalExtrapolatesIcorrAlongEachBranchsSlope()
		{
			// This is the same Butler-Volmer curve as the Tafel fact, unsmoothed and held in
			// ArrayLists of boxed doubles. The third list carries 1.0 for every point.
			const double dIcorr = 1e-6, dEcorr = -0.4, ba = 0.06, bc = 0.12;
			ArrayList E = new ArrayList(), I = new ArrayList(), s = new ArrayList();
			for (int i = 0; i <= 100; i++)
			{
				double e = dEcorr - 0.25 + 0.005 * i;
				E.Add(e);
				I.Add(dIcorr * (Math.Pow(10, (e - dEcorr) / ba) - Math.Pow(10, -(e - dEcorr) / bc)));
				s.Add(1.0);
			}
			AvgCal cal = new AvgCal(E, I, s);
			// Regions are validated first, then Calculate runs. Element 0 of
			// GetSternGearyParameters is taken as Icorr and may be off by 20% either way.
			Assert.True(cal.ValidateRegions());
			Assert.True(cal.Calculate());
			Assert.InRange(cal.GetSternGearyParameters()[0], dIcorr * 0.8, dIcorr * 1.2);
		}

		[Fact]
		public void TafelFitNeedsFifteenPoints()
		{
			// Fourteen potentials are one short of the fifteen in the fact's name, around an Ecorr
			// of -0.43 V. DoFit fails, and the result text carries the localized
			// please-select-more-data string.
			double[] E = Enumerable.Range(0, 14).Select(i => -0.5 + 0.01 * i).ToArray();
			double[] I = E.Select(e => 1e-6 * (Math.Pow(10, (e + 0.43) / 0.06) - Math.Pow(10, -(e + 0.43) / 0.12))).ToArray();
			TafelFit fit = new TafelFit(new PowerSTAT.Axis(false, true, false), new PowerSTAT.Axis(true, true, false),
				I.Select(Math.Abs).ToArray(), E, 7.87, 27.92, 1.0, false, I, false, false);
			Assert.False(fit.DoFit());
			Assert.Contains(PowerSTAT.Languages.Strings.PleaseSelectMoreData, fit.ToString());
		}

		[Fact]
		public void PeakAnalysisIgnoresALargerFirstSample()
		{
			// A decaying spike at the start, larger than the peak at 0.2 V.
			double[] x = new double[41], y = new double[41], t = new double[41];
			for (int i = 0; i <= 40; i++)
			{
				x[i] = 0.01 * i;
				// At i = 0 the spike gives 8 µA, while the Gaussian term there is about 5e-6 ×
				// e^-44, which is negligible. The Gaussian tops out at 5 µA at i = 20 (x = 0.2 V),
				// where the spike has fallen to about 1.6e-14.
				y[i] = 8e-6 * Math.Exp(-i) + 5e-6 * Math.Exp(-Math.Pow((i - 20) / 3.0, 2));
				t[i] = 0.1 * i;
			}
			PeakAnalysis peak = new PeakAnalysis(x, y, t, "V", "A", null);
			Assert.True(peak.Perform());
			string[] lines = peak.Result().Split('\n');
			// The peak potential is on the line after the localized "Peak E:" label. If the label
			// were absent, IndexOf would give -1 and lines[0] would be read.
			int at = Array.IndexOf(lines, PowerSTAT.Languages.Strings.Peak + " E:");
			Assert.Equal(0.2, Eng(lines[at + 1]), 6);
		}

		[Fact]
		public void SmoothingKeepsEveryPoint()
		{
			// A cubic: degree-4 Savitzky-Golay leaves it as it is, ends included.
			double[] data = Enumerable.Range(0, 30).Select(i => 0.01 * i * i * i - 0.3 * i * i + i + 5).ToArray();
			double[] sg = new SavitzkyGolayCalculator(5, 5).Add(data, true);
			Assert.Equal(data.Length, sg.Length);
			for (int i = 0; i < data.Length; i++)
				Assert.Equal(data[i], sg[i], 9);

			double[] ma = new MovingAverageCalculator(5, 5).Add(data, true);
			Assert.Equal(data.Length, ma.Length);
			// MovingAverageCalculator(5, 5) at index 15 averages indices 10 through 20, the 11
			// values that Skip(10).Take(11) picks.
			Assert.Equal(data.Skip(10).Take(11).Average(), ma[15], 9);
		}

		[Fact]
		public void SlidingAverageIsTheMeanOfTheLastValues()
		{
			// The window holds 5 values. Until it fills, the mean is over the values seen so far:
			// 1, then (1 + 2) / 2 = 1.5.
			SlidingAverageCalculator sac = new SlidingAverageCalculator(5);
			Assert.Equal(1.0, sac.NextValue(1f));
			Assert.Equal(1.5, sac.NextValue(2f));
			double last = 0;
			for (int i = 3; i <= 10; i++)
				last = sac.NextValue(i);
			Assert.Equal(8.0, last);	// mean of 6..10
			// Reset empties the window, so the next mean is of the single value 3.
			sac.Reset();
			Assert.Equal(3.0, sac.NextValue(3f));
		}
	}
}
