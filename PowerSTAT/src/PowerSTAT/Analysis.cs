using System.Drawing;
using Steema.TeeChart.Drawing;

namespace PowerSTAT
{
	/// <summary>
	/// Base of the analyses a graph runs on its selected points (line, Rp and peak analysis).
	/// The graph builds one from the selected points, calls Perform, shows Result in its message
	/// area, and calls Draw each time the chart is painted.
	/// </summary>
	public abstract class Analysis
	{
		/// <summary>
		/// Runs the analysis on the points given to the constructor; false when it fails.
		/// </summary>
		public abstract bool Perform();

		/// <summary>
		/// Draws the analysis over the chart in the given colour.
		/// </summary>
		public abstract bool Draw(Graphics3D g, Color clrAnalysis);

		/// <summary>
		/// The results as the text shown beside the graph.
		/// </summary>
		public abstract string Result();
	}
}
