/*
 * Loads a stored measurement from a PARFile2 into this object's raw lists, then exports loaded
 * points to CSV. Point data comes from a companion ".psbd" binary file when one exists, otherwise
 * from ASCII segment lines. After that the last point is processed, the data sections are removed
 * from the file, and totals are recalculated. Optional sections for calibration, advanced aux data
 * and the reference electrode are then read. Each section sits in its own try block, so a missing
 * or malformed one is skipped and later ones still load. The code sets PARFile.Tag to a section
 * name before each GetKeyValue, GetSegment or Remove call.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Collections.Generic;
using Microsoft.Win32;

namespace PowerSTAT
{
    public partial class VersaSTATData : Data
    {
        /// <summary>
        /// Reset data generated during new data process.  (Such as segment/point number temporary variables)
        /// </summary>
        public override void ResetGeneratedData()
        {
            // Zeroing these segment and point counters keeps a new load from starting with counts
            // left over from the previous one.
            m_iINumPointsInSegment = 0;
            m_iIPointsInSegmentCount = 0;
            m_iENumPointsInSegment = 0;
            m_iEPointsInSegmentCount = 0;
            m_iE2NumPointsInSegment = 0;
            m_iE2PointsInSegmentCount = 0;
            m_iILastSegment = 0;
        }

        /// <summary>
        /// Load data from binary file.
        /// </summary>
        /// <param name="PARFile">Source file.</param>
        private void LoadFromBinaryFile(PARFile2 PARFile)
        {
            
            byte[] bData;
            string sKey;
            int iKeyCount;
            string sValue;
            string[] sValueArray;
            int iStartingPoint;
            int i;
            int iLength;
            uint uiStatus;

            try
            {
                // The whole companion file, named by the PAR file path plus ".psbd", is read as
                // bytes and handed to the same ProcessNewData path used for live data.
                bData = ReadBinaryData(PARFile.FilePath + ".psbd");

                m_bLoadingFromBinaryFile = true;
                //---For binary file, all data's processing method is the same as the nromal file loading.
                ProcessNewData(bData);//data from binary file is consider as DCdata

                m_bLoadingFromBinaryFile = false;


                // PSI ranges are read from keys PSI1, PSI2 and so on until the first missing or
                // empty key, so a gap stops the scan. Each value is "start,length"; with "10,3",
                // statuses 10, 11 and 12 get the flag.
                PARFile.Tag = "DataAdditionalInfo";
                sKey = "PSI";
                iKeyCount = 0;
                while (true)
                {
                    sKey = "PSI" + (++iKeyCount).ToString();
                    sValue = PARFile.GetKeyValue(sKey);
                    if ((!string.IsNullOrEmpty(sValue)))
                    {
                        sValueArray = sValue.Split(',');
                        iStartingPoint = Convert.ToInt32(sValueArray[0]);
                        iLength = Convert.ToInt32(sValueArray[1]);

                        //Set PSI flag.
                        if ((iStartingPoint < m_RawStatus.Count))
                        {
                            // The whole span must fit inside m_RawStatus, otherwise no point is
                            // flagged. With 12 statuses, "10,3" gives 10 + 2 = 12, which is not
                            // below 12, so the entry is ignored.
                            if (((iStartingPoint + (iLength - 1)) < m_RawStatus.Count))
                            {
                                for (i = 0; (i < iLength); i++)
                                {
                                    uiStatus = m_RawStatus[(iStartingPoint + i)];
                                    // OR sets only the PSI flag bit and keeps every other status
                                    // bit of the point.
                                    uiStatus = (uiStatus | 0x01000000u);
                                    m_RawStatus[(iStartingPoint + i)] = uiStatus;
                                }
                            }
                        }

                    }
                    else
                    {
                        break;
                    }
                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Same load as LoadFromFile, but without the wait dialog.
        /// </summary>
        public void LoadFromFileWithOutProgress(PARFile2 PARFile)
        {
            LoadFromFile(PARFile, false);
        }

        public override void LoadFromFile(PARFile2 PARFile)
        {
            LoadFromFile(PARFile, true);
        }

        private void LoadFromFile(PARFile2 PARFile, bool bShowProgress)
        {
            // This is the index of the first data line passed to the ASCII loader. It becomes 3
            // for version 1 and later, whose first line holds the energy range.
            int iLine = 2; //first line will be data
            WaitMessageEx wait = null;


            bool bPSTATFixedRate;
            // A fixed en-US culture with user overrides off makes file numbers parse with "." as
            // the decimal separator whatever the machine settings are.
            CultureInfo ci = new CultureInfo("en-US", false);


            NumPointsReady = 0;
            bPSTATFixedRate = true;

            // The dialog has 1000 steps and is handed to the ASCII loader, which advances it. It
            // is closed at the end of this method.
            if (bShowProgress)
            {
                wait = new WaitMessageEx("Data Storage - " + Path.GetFileName(PARFile.FilePath));
                wait.Message = "Loading Data... Please Wait";
                wait.Reset();
                wait.NumberOfSteps = 1000;
                wait.Show(m_Device.MainForm);
            }


            try
            {
                PARFile.Tag = "Segment1";

                // A Type or Version value that isn't an integer throws here and skips the data
                // load, but every later step below still runs.
                m_eCalType = (VersaStatCommonDefinitions.ACCalType)System.Convert.ToInt32(PARFile.GetKeyValue("Type"));

                string sVersion = PARFile.GetKeyValue("Version"); 
                int iVersion = Convert.ToInt32(sVersion);

                if (iVersion >= 1)
                {
                    iLine++;//first one is energy range
                }
                if (iVersion >= 2)
                {
                    bPSTATFixedRate = false;
                }
                
               
                // Whether the binary file exists decides the source. The ASCII path gets the wait
                // dialog, culture, start line and fixed-rate flag.
                if (File.Exists(PARFile.FilePath + ".psbd"))
                {
                    //Load data from a binary file which was created in STAIRCASECVPEAK technique.
                    LoadFromBinaryFile(PARFile);
                }
                else
                {
                    LoadFromAsciiFile(PARFile, wait, ci, iLine, bPSTATFixedRate);
                }

            }
            catch (Exception )
            {
            }

            try
            {
                // This runs even when loading failed, so it works on whatever points were added.
                ProcessLastPoint();
            }
            catch (Exception )
            {
            }

            try
            {
                //Remove existing segment.
                PARFile.Tag = "Segment1";
                // The raw data sections are dropped from PARFile once their contents have been
                // read into this object's lists.
                PARFile.Remove();
            }
            catch (Exception)
            {
            }

            try
            {
                //Remove existing data additional information.
                PARFile.Tag = "DataAdditionalInfo";
                PARFile.Remove();
            }
            catch (Exception)
            {
            }
            GC.Collect();


            try
            {
                // Totals are computed only after all points, including the last one, have been
                // processed.
                CalculateTotalPoints2();
            }
            catch (Exception )
            {
                
            }

            try
            {
                //check to see if there are additional PStatACCalibrationData
                PARFile.Tag = "PStatACCalibrationE1";
                // Each calibration section's segment 0 is passed by reference to its configure
                // method. A missing section throws and is skipped independently of the other
                // three.
                string sSegment = PARFile.GetSegment(0);
                ConfigureFilePStatACCalibrationDataE1(ref sSegment);
            }
            catch (Exception )
            {
                //do nothing, there is no calibration data to load
            }

            try
            {
                //check to see if there are additional PStatACCalibrationData
                PARFile.Tag = "PStatACCalibrationE2";
                string sSegment = PARFile.GetSegment(0);

                ConfigureFilePStatACCalibrationDataE2(ref sSegment);

            }
            catch (Exception )
            {
                //do nothing, there is no calibration data to load
            }


            try
            {
                //check to see if there are additional GStatACCalibrationData
                PARFile.Tag = "GStatACCalibrationE1";
                string sSegment = PARFile.GetSegment(0);
                ConfigureFileGStatACCalibrationDataE1(ref sSegment);
            }
            catch (Exception )
            {
                //do nothing, there is no calibration data to load
            }

            try
            {
                //check to see if there are additional GStatACCalibrationData
                PARFile.Tag = "GStatACCalibrationE2";
                string sSegment = PARFile.GetSegment(0);

                ConfigureFileGStatACCalibrationDataE2(ref sSegment);
            }
            catch (Exception )
            {
                //do nothing, there is no calibration data to load
            }

            // Loading Advanced Aux measurements data.
            try
            {
                PARFile.Tag = "AdvAuxData";
                iLine = 2;
                while (true)
                {
                    string sSegment = PARFile.GetSegment(iLine);
                    if (sSegment == null)
                    {
                        break;
                    }
                    string[] mySegments = sSegment.Split(',');
                    m_rawAdvAuxTimeData.Add(Convert.ToSingle(mySegments[0], ci));
                    m_rawAdvAux0Data.Add(Convert.ToSingle(mySegments[1], ci));
                    m_rawAdvAux1Data.Add(Convert.ToSingle(mySegments[2], ci));
                    m_rawAdvAux2Data.Add(Convert.ToSingle(mySegments[3], ci));
                    m_rawAdvAux3Data.Add(Convert.ToSingle(mySegments[4], ci));

                    iLine++;
                }
            }
            catch (Exception )
            {
                //do nothing, there is no such segment to load
            }

            try
            {
                //Read reference electrode data from segment Action0
                PARFile.Tag = "Action0";

                // If the key is missing or the text has no usable "(...)" part, the exception is
                // caught and m_dReferenceElectrodeVolts keeps its previous value.
                string sString = PARFile.GetKeyValue("Reference Electrode");

                // The value is taken between the last "(" and the character before the last space,
                // e.g. "SCE (0.241 V)" gives "0.241". The text is then normalised to a "." decimal
                // and parsed with the invariant culture.
                int iStart = sString.LastIndexOf("(") + 1;
                int iEnd = sString.LastIndexOf(" ") - 1;
                string sSubString = sString.Substring(iStart, iEnd - iStart + 1);

                m_dReferenceElectrodeVolts = Convert.ToDouble(sSubString.Replace(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator, "."), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {

            }

            // The dialog exists only when progress was requested.
            if (wait != null)
            {
                wait.Close();
            }
        }

        public void DeleteCSVFile(string CSVPathFileName)
        {
            try
            {
                // Any deletion error is ignored. File.Delete does not throw for a file that does
                // not exist.
                System.IO.File.Delete(CSVPathFileName);
            }
            catch(Exception)
            {
            }
        }

        /// <summary>
        /// Returns false on any exception and true otherwise. It also returns true when there are
        /// no points, in which case the old file is deleted and no new file is written.
        /// </summary>
        public bool ExportCSVFile(string CSVPathFileName)
        {
            List<string> CustomExportColumns;
            int NumOfCurrentPoints;

            try
            {
                DeleteCSVFile(CSVPathFileName);

                if (NumPointsReady > 0)
                {
                    using (StreamWriter swCSV = System.IO.File.CreateText(CSVPathFileName))
                    {
                        // OpenSubKey returns null when the key is absent, so the GetValue call
                        // below throws and the method returns false.
                        RegistryKey m_regKey = Registry.CurrentUser.OpenSubKey(@"Software\PAR\BRILAVEL\ExportCSVFile");

                        CustomExportColumns = new List<string>();

                        // Each name in DataTypesList becomes a column when its registry value
                        // converts to true. A missing value converts to false, and a non-boolean
                        // string throws.
                        foreach (string TypeItem in DataTypesList.Split(','))
                        {
                            if (Convert.ToBoolean(m_regKey.GetValue(TypeItem)))
                            {
                                CustomExportColumns.Add(TypeItem);
                            }
                        }

                        // Segment, Point and Elapsed Time are moved to the front in that order,
                        // and the other columns keep their relative order. [Current, Point,
                        // Segment] becomes [Segment, Point, Current].
                        int iCountOfColumn = 0;
                        if (CustomExportColumns.Contains("Segment"))
                        {
                            CustomExportColumns.Remove("Segment");
                            CustomExportColumns.Insert(iCountOfColumn++, "Segment");
                        }
                        if (CustomExportColumns.Contains("Point"))
                        {
                            CustomExportColumns.Remove("Point");
                            CustomExportColumns.Insert(iCountOfColumn++, "Point");
                        }
                        if (CustomExportColumns.Contains("Elapsed Time (s)"))
                        {
                            CustomExportColumns.Remove("Elapsed Time (s)");
                            CustomExportColumns.Insert(iCountOfColumn++, "Elapsed Time (s)");
                        }

                        string[] columnsName = CustomExportColumns.ToArray();

                        string strLine = "";
                        foreach (string name in columnsName)
                        {
                            strLine += name + ",";
                        }
                        swCSV.WriteLine(strLine.TrimEnd(','));

                        // 1--DC
                        // 2--AC
                        // 3--Any
                        int ExportCondition = 3;
                        // DCOnly takes priority when both DCOnly and ACOnly are set.
                        if (Convert.ToBoolean(m_regKey.GetValue("DCOnly", false)))
                        {
                            ExportCondition = 1;
                        }
                        else if (Convert.ToBoolean(m_regKey.GetValue("ACOnly", false)))
                        {
                            ExportCondition = 2;
                        }

                        //display a wait message.
                        WaitMessageEx waitMessageEx = new WaitMessageEx("Data Storage - " + Path.GetFileName(CSVPathFileName));
                        waitMessageEx.Message = "Saving " + NumPointsReady + " Data Points... Please Wait";
                        waitMessageEx.Reset();
                        // Integer division, so 45,500 points give 45 steps. The dialog is shown
                        // only above 30,000 points, but it is stepped and closed either way.
                        waitMessageEx.NumberOfSteps = NumPointsReady / 1000;
                        if (NumPointsReady > 30000)
                        {
                            waitMessageEx.Show(m_Device.MainForm);
                        }

                        for (NumOfCurrentPoints = 0; NumOfCurrentPoints < NumPointsReady; NumOfCurrentPoints++)
                        {
                            bool WriteColumn = true;
                            // A point counts as DC when its frequency value is exactly 0. With the
                            // default condition of 3, both kinds are written.
                            if (GetData("Frequency (Hz)", NumOfCurrentPoints, 1, false, false, "", false)[0] == 0) //DC point
                            {
                                if (ExportCondition == 2)  // Export AC
                                {
                                    WriteColumn = false;
                                }
                            }
                            else  // AC point
                            {
                                if (ExportCondition == 1)  // Export DC
                                {
                                    WriteColumn = false;
                                }
                            }

                            if (WriteColumn)
                            {
                                strLine = "";
                                foreach (string name in columnsName)
                                {
                                    // Each cell is the first element GetData returns for that
                                    // column and point, joined with commas in header order.
                                    strLine += GetData(name, NumOfCurrentPoints, 1, false, false, "", false)[0] + ",";
                                }
                                swCSV.WriteLine(strLine.TrimEnd(','));
                            }

                            // Progress steps at indices 0, 1000, 2000 and so on, counting points
                            // filtered out as well as written ones.
                            if (NumOfCurrentPoints % 1000 == 0)
                            {
                                waitMessageEx.PerformStep();
                            }
                        }
                        waitMessageEx.Close();
                        // The registry key is closed here, inside the using block, once every row
                        // has been written.
                        m_regKey.Close();
                    }                    
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }
    }
}
