/*
 * Drives Device against the simulated instrument from connection to the end of a run.
 * WithSimulator builds the main form, a Device and an Experiment whose file lies in the temp
 * folder. It then runs one fact body, closes and disposes everything, and deletes the file and its
 * .psbd copy. Runs begin through Start. WaitFor polls while pumping window messages, so queued
 * messages such as the message-prompt timer's ticks are handled during the wait. Flags and Points
 * read the status flag word and the transferred point count that the facts compare.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PowerSTAT;
using Xunit;

namespace PowerSTAT.Tests
{
    /// <summary>
    /// Device on the simulated instrument, as the program runs it: the constructor connects and
    /// identifies the instrument, DefineSequence and DirectStart start a run (what
    /// Experiment.Start does), and Device's own status poll and data transfer bring the points in
    /// and end the run. The experiment is set in place of the main window's experiment creation,
    /// which needs the docking window; its file decides where the raw data copy (.psbd) goes.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Instance members of any visibility, used to reach Device's private fields and methods
        /// and the message box's text field.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// These are the trailing parameters shared by every step's DCStatc action. Step puts the
        /// potential, the reference, 0.01 and the duration before them.
        /// </summary>
        private const string Tail = "NONE,<,0,NONE,<,0,Auto,Auto,10HZ,10HZ,10HZ,Disabled,0,No,Internal,No,Auto,Auto,10V,Fast)";
        /// <summary>
        /// Bytes per DC record in the .psbd copy. The facts expect 8 bytes plus this much per
        /// point, for example 8 + 60 × 48 = 2888.
        /// </summary>
        private const int DCRecordLength = 48;

        /// <summary>
        /// A potentiostatic step of dSeconds with a point every 10 ms.
        /// </summary>
        private static string Step(int iStepNum, double dPotential, double dSeconds)
        {
            // Numbers are written in the invariant culture, so the script has a '.' decimal point
            // whatever the machine's culture. A 0.3 s step at one point per 10 ms gives 30 points.
            return "StepNum[" + iStepNum + "]ActionId[43]DCStatc(" + dPotential.ToString(System.Globalization.CultureInfo.InvariantCulture) +
                   ",vs Ref,0.01," + dSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture) + ",AVERAGE,PSTAT," + Tail;
        }

        private static void WithSimulator(Action<Device, string> test)
        {
            frmMain main = new frmMain();
            // A GUID in the name keeps each Device's name distinct between facts.
            Device dev = new Device("Simulator DeviceTests " + Guid.NewGuid().ToString("N"), main, 1, null);
            string strPath = Path.Combine(Path.GetTempPath(), "device_" + Guid.NewGuid().ToString("N") + ".par");
            Experiment exp = new Experiment(dev);
            // Device's experiment is its private m_Experiment field, so it is set by reflection
            // before the body runs. The file path is set on the same Experiment just after.
            typeof(Device).GetField("m_Experiment", Any).SetValue(dev, exp);
            exp.PARFile.FilePath = strPath;
            try
            {
                test(dev, strPath);
            }
            finally
            {
                // The device is closed before it is disposed. Errors from deleting the files are
                // swallowed, so cleanup cannot mask the fact's own outcome.
                dev.CloseDevice();
                dev.Dispose();
                main.Dispose();
                try { File.Delete(strPath); File.Delete(strPath + ".psbd"); } catch (Exception) { }
            }
        }

        private static void Start(Device dev, string strScript)
        {
            // The script is defined, then started at once. AcquisitionRunning must already be true
            // when DirectStart returns.
            dev.DefineSequence(strScript, "DeviceTests");
            dev.DirectStart();
            Assert.True(dev.AcquisitionRunning);
        }

        private static void WaitFor(Func<bool> condition, double dSeconds, string strWhat)
        {
            // The limit uses wall-clock time. Once it passes with the condition still false, the
            // assertion fails with strWhat, so every wait is bounded.
            DateTime limit = DateTime.Now.AddSeconds(dSeconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < limit, strWhat);
                // DoEvents lets queued window messages run between checks, which are 20 ms apart.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private static uint Flags(Device dev)
        {
            string[] fields = dev.LastRequestedStatus.Split('~');
            // Anything without exactly three '~' fields, such as the status before the first poll,
            // counts as no flags set. A non-numeric third field makes Convert throw.
            return fields.Length == 3 ? Convert.ToUInt32(fields[2]) : 0;
        }

        private static int Points(Device dev)
        {
            return dev.Data.NumPointsTransferredToPc2();
        }

        [Fact]
        public void ConnectIdentifiesTheInstrumentAndPollsItsStatus()
        {
            WithSimulator((dev, path) =>
            {
                // Connection and identification happen inside the Device constructor, so these
                // hold as soon as WithSimulator hands the Device over.
                Assert.True(dev.IsOpen());
                Assert.True(dev.HardwareAttached);
                Assert.True(dev.IsSimulator());
                Assert.Equal(dev.VersaSTATDevice.SerialNumber, dev.SerialNumber);
                Assert.False(dev.IsNoInstrumentDevice);
                // The simulator reports the model name and the smallest model: a VersaSTAT 3 -100
                // without options.
                Assert.Equal("SIMULATOR", dev.Model);
                Assert.Equal(VersaStatCommonDefinitions.CAPABILITIES_MODEL_100, dev.Capabilities);
                Assert.True(dev.VersaSTAT3);
                Assert.False(dev.LowCurrentInterfacePresent);
                Assert.IsType<VersaStatLimits.VersaSTAT3Limits>(dev.Limits);
                Assert.Equal("1.0.1", dev.FirmwareAFullVersion);
                Assert.NotNull(dev.Data);

                // The status poll keeps "E~I~flags" (the cell is off when idle).
                WaitFor(() => dev.LastRequestedStatus.Split('~').Length == 3, 3, "no status");
                Assert.Equal(0u, Flags(dev) & 0x200000u);
            });
        }

        [Fact]
        public void CapabilitiesPickTheModelAndItsLimits()
        {
            WithSimulator((dev, path) =>
            {
                // The simulator lets the reported capabilities change. Invoking the private
                // Initialize re-reads them, sets the model flags and the limits, and raises
                // LimitsChanged, whose argument is kept in raised.
                WinUsbInterface.WinUsbDeviceSimulator sim = (WinUsbInterface.WinUsbDeviceSimulator)dev.VersaSTATDevice;
                MethodInfo initialize = typeof(Device).GetMethod("Initialize", Any);
                VersaStatLimits.Limits raised = null;
                dev.LimitsChanged += (sender, limits) => raised = limits;

                // Each block sets a capability mask, re-initializes, then checks which model flags
                // are on and which limits class was chosen.
                sim.SetCapabilities(VersaStatCommonDefinitions.CAPABILITIES_V4 | VersaStatCommonDefinitions.CAPABILITIES_FRA);
                initialize.Invoke(dev, null);
                Assert.True(dev.VersaSTAT4 && !dev.VersaSTAT3);
                Assert.IsType<VersaStatLimits.VersaSTAT4Limits>(dev.Limits);
                Assert.Same(dev.Limits, raised);

                sim.SetCapabilities(VersaStatCommonDefinitions.CAPABILITIES_PMC1000 | VersaStatCommonDefinitions.CAPABILITIES_2AMP);
                initialize.Invoke(dev, null);
                Assert.True(dev.PMC1000 && dev.TwoAmp && !dev.VersaSTATFamily);
                Assert.IsType<VersaStatLimits.PMC10002ALimits>(dev.Limits);

                sim.SetCapabilities(VersaStatCommonDefinitions.CAPABILITIES_PMC2000A);
                initialize.Invoke(dev, null);
                Assert.True(dev.PMC2000A && dev.Has6WireMeasurement);
                Assert.IsType<VersaStatLimits.PMC2000ALimits>(dev.Limits);

                sim.SetCapabilities(VersaStatCommonDefinitions.CAPABILITIES_P4KPLUS);
                initialize.Invoke(dev, null);
                Assert.True(dev.BRILAVEL4000Plus && dev.BRILAVEL4000Family);
                // This model is checked by its limits' Name rather than by their type.
                Assert.Equal("BRILAVEL4000Plus", dev.Limits.Name);

                sim.SetCapabilities(VersaStatCommonDefinitions.CAPABILITIES_FLOAT);
                initialize.Invoke(dev, null);
                Assert.True(dev.VersaSTAT3F && dev.Floating);
                Assert.IsType<VersaStatLimits.VersaSTAT3FLimits>(dev.Limits);
            });
        }

        [Fact]
        public void ExperimentRunsToItsEndWithAllItsData()
        {
            WithSimulator((dev, path) =>
            {
                // Two steps of 0.3 s, 30 points each.
                Start(dev, Step(1, 0.2, 0.3) + Step(2, 0.4, 0.3));
                WaitFor(() => !dev.AcquisitionRunning, 20, "the experiment did not end");

                // Two 0.3 s steps at 10 ms give 30 + 30 = 60 points, and all of them must have
                // reached the PC.
                Assert.Equal(60, Points(dev));
                // The last point's segment: the steps are segments 0 and 1.
                Assert.Equal(1u, dev.Data.SegmentsAvailable());
                // Drained: the instrument holds no data any more and runs nothing.
                Assert.True(dev.SendIOCommand("STAT", true));
                // The third '~' field of a direct STAT reply is the flag word, and both bits of
                // 0x08000001 must be clear.
                uint flags = Convert.ToUInt32(dev.GetResponse().Split('~')[2]);
                Assert.Equal(0u, flags & 0x08000001u);
                // Every record also went to the raw copy beside the experiment file.
                Assert.Equal(8 + 60 * DCRecordLength, new FileInfo(path + ".psbd").Length);
                // The real-time step number reads -1 once nothing runs.
                Assert.Equal(-1, dev.ExperimentStepNumberRealTime);
            });
        }

        [Fact]
        public void PauseHoldsTheDataAndContinueFinishesTheRun()
        {
            WithSimulator((dev, path) =>
            {
                Start(dev, Step(1, 0.3, 1.0));
                // A 1 s step would give 100 points, and the pause comes once more than 10 have
                // arrived.
                WaitFor(() => Points(dev) > 10, 10, "no data arrived");

                dev.Pause();
                WaitFor(() => (Flags(dev) & 0x2u) != 0, 3, "not paused");
                // The 400 ms wait lets transfers already under way finish. After that the count
                // must stay fixed over the next 500 ms, with the run still counted as running and
                // short of 100.
                Thread.Sleep(400);
                int iPaused = Points(dev);
                Thread.Sleep(500);
                Assert.Equal(iPaused, Points(dev));
                Assert.True(dev.AcquisitionRunning);
                Assert.True(iPaused < 100);

                dev.Continue();
                WaitFor(() => !dev.AcquisitionRunning, 20, "the experiment did not end");
                // After Continue, the step completes and all 100 points arrive.
                Assert.Equal(100, Points(dev));
            });
        }

        [Fact]
        public void SkipEndsTheStepAndRunsTheNext()
        {
            WithSimulator((dev, path) =>
            {
                // Two steps of 1 s, 100 points each.
                Start(dev, Step(1, 0.2, 1.0) + Step(2, 0.4, 1.0));
                // Skip is sent only once step 1 runs and has data, so step 1 ends only partly
                // done.
                WaitFor(() => dev.ExperimentStepNumberRealTime == 1 && Points(dev) > 10, 10, "the first step did not run");

                dev.Skip();
                WaitFor(() => dev.ExperimentStepNumberRealTime == 2, 5, "the second step did not start");
                WaitFor(() => !dev.AcquisitionRunning, 20, "the experiment did not end");

                int iPoints = Points(dev);
                // Step 1 gives more than 10 but fewer than 100 points and step 2 its full 100, so
                // the total lies between 101 and 199. The last point is in segment 1.
                Assert.InRange(iPoints, 101, 199);
                Assert.Equal(1u, dev.Data.SegmentsAvailable());
            });
        }

        [Fact]
        public void StopEndsTheRunEarlyWithTheDataSoFar()
        {
            WithSimulator((dev, path) =>
            {
                // A 5 s step would give 500 points, and Stop comes once more than 10 have arrived.
                Start(dev, Step(1, 0.3, 5.0));
                WaitFor(() => Points(dev) > 10, 10, "no data arrived");

                dev.Stop();
                WaitFor(() => !dev.AcquisitionRunning, 5, "stop did not end the run");

                int iPoints = Points(dev);
                Assert.InRange(iPoints, 11, 300);
                // Bit 0x1 of the flags must be clear. The raw copy must hold exactly the points
                // transferred, no more and no fewer.
                Assert.Equal(0u, Flags(dev) & 0x1u);
                Assert.Equal(8 + iPoints * DCRecordLength, new FileInfo(path + ".psbd").Length);
            });
        }

        [Fact]
        public void MessagePromptIsShownAndTheRunGoesOnAfterIt()
        {
            WithSimulator((dev, path) =>
            {
                // The DataBrowser holds a single Message Prompt action. It is given to the
                // experiment, and its sequence is run ahead of a 0.3 s step.
                DataBrowser db = new DataBrowser(dev);
                db.AddNewAction("Message Prompt", null, dev.Experiment.PARFile);
                dev.Experiment.m_DataBrowser = db;
                // Reading Handle creates the Device window's handle if it does not exist yet.
                IntPtr handle = dev.Handle;     // the window the message is shown from

                // The user answers each message box; until then the instrument waits, cell off.
                List<string> shown = new List<string>();
                bool bHeld = false;
                // A Windows Forms timer ticks on the thread pumping messages, which here is
                // WaitFor's loop. Every 100 ms it records the private msgbox_text of each visible
                // form whose type name contains MessageBox, then closes that form.
                System.Windows.Forms.Timer user = new System.Windows.Forms.Timer();
                user.Interval = 100;
                user.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(x => x.Visible && x.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        // Held means the run is active with bit 0x4 set and bit 0x200000 clear. It
                        // is sampled each time a box is found, and the last sample counts.
                        bHeld = dev.AcquisitionRunning && (Flags(dev) & 0x200004u) == 0x4u;
                        shown.Add((string)f.GetType().GetField("msgbox_text", Any).GetValue(f));
                        f.Close();
                    }
                };
                user.Start();
                try
                {
                    Start(dev, db.GetSequence() + Step(2, 0.2, 0.3));
                    WaitFor(() => !dev.AcquisitionRunning, 20, "the experiment did not end");
                }
                finally
                {
                    // The timer is disposed even when the run fails to end.
                    user.Dispose();
                }

                // There must be exactly one box, showing the action's default text. The 30 points
                // all come from the 0.3 s step.
                Assert.Equal(new string[] { "Enter Message Here" }, shown);
                Assert.True(bHeld);
                Assert.Equal(30, Points(dev));
            });
        }

        [Fact]
        public void DiagnosticsSendListsTheReply()
        {
            WithSimulator((dev, path) =>
            {
                // The diagnostics text box, the response list and the click handler are private,
                // so they are reached by reflection. The handler is invoked with a null sender.
                TextBox txtCommand = (TextBox)typeof(Device).GetField("txtCommand", Any).GetValue(dev);
                ListBox lbResponse = (ListBox)typeof(Device).GetField("lbResponse", Any).GetValue(dev);
                MethodInfo send = typeof(Device).GetMethod("btnSend_Click", Any);

                txtCommand.Text = "cell on";
                send.Invoke(dev, new object[] { null, EventArgs.Empty });
                // "cell on" is a command answered with OK, and "cell" is a query answered with the
                // cell's state.
                txtCommand.Text = "cell";
                send.Invoke(dev, new object[] { null, EventArgs.Empty });

                // Newest first: the query's reply, then the command's.
                Assert.Equal("ON", lbResponse.Items[0]);
                Assert.Equal("OK", lbResponse.Items[1]);
            });
        }

        [Fact]
        public void DCGainCalibrationUsesTheOffsetsOfTheElectrometerMode()
        {
            // Every differential offset is 20 mV, every single-ended one 10 mV (the ±10 V table).
            string strDiff = string.Join(",", Enumerable.Repeat("0.02", 22));
            string strSingle = string.Join(",", Enumerable.Repeat("0.01", 22));
            string strCal = "[Date=1][DataFormatType=1][CalibrationTechniqueType=2][DA[" + strDiff + "][SA[" + strSingle
                + "][DM[" + strDiff + "][SM[" + strSingle + "][MDA[" + strDiff + "][MSA[" + strSingle + "]]";
            // The constructor takes the calibration string by ref.
            DCGainCalibrationTechniqueType2 cal = new DCGainCalibrationTechniqueType2(ref strCal);
            // true picks the single-ended offset and false the differential one, each added to the
            // voltage: 1.0 + 0.01 = 1.01 and 1.0 + 0.02 = 1.02.
            Assert.Equal(1.01, cal.GetAdjustedVoltage(1.0, true), 9);
            Assert.Equal(1.02, cal.GetAdjustedVoltage(1.0, false), 9);
        }
    }
}
