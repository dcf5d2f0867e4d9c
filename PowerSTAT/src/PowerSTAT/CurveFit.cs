/*
 * Base for fits over paired x and y values: ChangeAxes stores the axes, copies only the pairs
 * where neither value is NaN, and then runs the derived Calculate.
 */
namespace PowerSTAT
{
	public abstract class CurveFit
	{
		protected Axis _XAxis;
		protected Axis _YAxis;
		protected double[] _x;
		protected double[] _y;

		public abstract bool Calculate();
		protected abstract void Reset();

		public CurveFit(Axis XAxis, Axis YAxis, double[] x, double[] y)
		{
			ChangeAxes(XAxis, YAxis, x, y);
		}

		public virtual void ChangeAxes(Axis XAxis, Axis YAxis, double[] x, double[] y)
		{
			Reset();
			_XAxis=XAxis;
			_YAxis=YAxis;

			int validCount=0;
			// y must be at least as long as x; entries of y past x.Length are ignored.
			for(int i=0; i<x.Length; i++)
			{
				if(!double.IsNaN(x[i]) && !double.IsNaN(y[i]))
					validCount++;
			}

			_x=new double[validCount];
			_y=new double[validCount];

			int index=0;
			for(int i=0; i<x.Length; i++)
			{
				if(!double.IsNaN(x[i]) && !double.IsNaN(y[i]))
				{
					_x[index]=x[i];
					_y[index]=y[i];
					index++;
				}
			}
			// From the constructor this runs before any derived constructor body, and its result
			// is discarded.
			Calculate();
		}

		public virtual bool CanFit()
		{
			return true;
		}

		protected double X(int i)
		{
			return _x[i];
		}

		protected double Y(int i)
		{
			return _y[i];
		}

		protected double NumPoints{get{return _x.Length;}}
	}
}
