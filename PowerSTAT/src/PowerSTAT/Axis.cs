/*
 * Holds three flags for a plot axis; LineFit reads Measured on each axis to decide which variable
 * its regression treats as carrying the error.
 */
namespace PowerSTAT
{
	public class Axis
	{
		private bool _log;
		private bool _measured;
		private bool _normalized;

		public Axis(bool Log, bool Measured, bool Normalized)
		{
			_log=Log;
			_measured=Measured;
			_normalized=Normalized;
		}

		public bool Log{get{return _log;} set{_log=value;}}
		public bool Measured{get{return _measured;} set{_measured=value;}}
		public bool Normalized{get{return _normalized;} set{_normalized=value;}}
	}
}
