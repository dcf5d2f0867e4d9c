using System.Collections;

namespace PowerSTAT
{
	/// <summary>
	/// What every store of an experiment's measured data offers: taking in records from the
	/// instrument, handing out columns of values, and saving to and loading from the experiment's
	/// file. VersaSTATData is the one kind there is.
	/// </summary>
	public abstract class Data
	{
		/// <summary>
		/// Releases the data and the handlers the store registered.
		/// </summary>
		public abstract void Dispose();

		/// <summary>
		/// Writes the data into the experiment's file.
		/// </summary>
		public abstract void SaveToFile(PARFile2 PARFile);

		/// <summary>
		/// Reads the data from the experiment's file.
		/// </summary>
		public abstract void LoadFromFile(PARFile2 PARFile);

		/// <summary>
		/// Removes the points the user selected.
		/// </summary>
		public abstract void ClearSelected();

		/// <summary>
		/// Removes the points measured while the instrument was overloaded.
		/// </summary>
		public abstract void ClearOverloaded();

		/// <summary>
		/// Removes every point.
		/// </summary>
		public abstract void Clear();

		/// <summary>
		/// Drops the values worked out from the raw data, so they are worked out again.
		/// </summary>
		public abstract void ResetGeneratedData();

		/// <summary>
		/// iCount values of the named column from point iStartIdx on.
		/// </summary>
		public abstract double[] GetData(string strType, int iStartIdx, int iCount, bool bNegate, bool bLog, string strMath, bool bInverse);

		/// <summary>
		/// The status note of each of iCount points from point iStartIdx on.
		/// </summary>
		public abstract string[] GetComment(int iStartIdx, int iCount);

		/// <summary>
		/// Frees memory held by raw data no longer needed.
		/// </summary>
		public abstract void RawDataMemCleanup();

		/// <summary>
		/// Finishes the last point of an experiment.
		/// </summary>
		public abstract void ProcessLastPoint();

		/// <summary>
		/// Takes in a buffer of records as read from the instrument.
		/// </summary>
		public abstract void ProcessNewData(byte[] byteData);

		/// <summary>
		/// Takes in points already converted, one list item per point.
		/// </summary>
		public abstract void ProcessNewData(ArrayList alData);

		/// <summary>
		/// Takes in one sample of the four auxiliary channels and its time.
		/// </summary>
		public abstract void ProcessNewAdvAuxData(float fCh0, float fCh1, float fCh2, float fCh3, float fTime);

		/// <summary>
		/// How many points have reached the computer.
		/// </summary>
		public abstract int NumPointsTransferredToPc2();

		/// <summary>
		/// How many points are ready to be shown.
		/// </summary>
		public abstract int NumPointsReady { get; set; }

		/// <summary>
		/// How many segments the data has.
		/// </summary>
		public abstract uint SegmentsAvailable();

		/// <summary>
		/// Saves the data to the given path.
		/// </summary>
		public abstract void Save(string strFilePath);

		/// <summary>
		/// The names of the columns GetData can give.
		/// </summary>
		public abstract string GetDataTypes();

		/// <summary>
		/// Which AC calibration applies to the data.
		/// </summary>
		public abstract VersaStatCommonDefinitions.ACCalType GetCalType();

		public abstract void SetCalType(VersaStatCommonDefinitions.ACCalType eCalType);
	}
}
