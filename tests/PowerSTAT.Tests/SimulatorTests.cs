using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PowerSTAT;
using Xunit;

namespace PowerSTAT.Tests
{
    /// <summary>
    /// The simulated instrument driven through Device as the program drives an instrument: the
    /// script goes up with DefineSequence, STRT starts it, STAT shows when it ends, NDATB and
    /// DCDT (GetNumBytesAvail, GetData) bring the records, and VersaSTATData decodes them. The
    /// values must be those of the simulator's cell: R1 = 1 kOhm in series with R2 = 10 kOhm
    /// parallel to C = 10 uF, starting discharged.
    /// </summary>
    [Collection("Forms")]
    public class SimulatorTests
    {
        private const double R1 = 1000.0;
        private const double R2 = 10000.0;
        private const double C = 10e-6;
        private const double Tau = R1 * R2 * C / (R1 + R2);   // 9.09 ms
        private const double K = R2 / (R1 + R2);

        private const string Tail = "NONE,<,0,NONE,<,0,Auto,Auto,10HZ,10HZ,10HZ,Disabled,0,No,Internal,No,Auto,Auto,10V,Fast)";

        private static double[] Values(Device dev, string type)
        {
            return dev.Data.GetData(type, 0, dev.Data.NumPointsReady, false, false, "", false);
        }

        /// <summary>
        /// Runs the script to its end and feeds every record to the device's data.
        /// </summary>
        private static void RunToEnd(Device dev, string script)
        {
            dev.DefineSequence(script, "SimulatorTest");
            Assert.True(dev.SendIOCommand("STRT"));

            DateTime limit = DateTime.Now.AddSeconds(20);
            while (true)
            {
                Assert.True(DateTime.Now < limit, "the sequence did not end");
                Assert.True(dev.SendIOCommand("STAT", true));
                string[] status = dev.GetResponse().Split('~');
                Assert.Equal(5, status.Length);

                int bytes = dev.GetNumBytesAvail(65535);
                if (bytes > 0)
                    dev.Data.ProcessNewData(dev.GetData(bytes));
                if ((Convert.ToUInt32(status[2]) & 1u) == 0 && bytes == 0)
                    break;
                Thread.Sleep(50);
            }
        }

        private static void WithSimulator(Action<Device> test)
        {
            frmMain main = new frmMain();
            Device dev = new Device("Simulator Test", main, 1, null);
            try
            {
                dev.Data.IsNewDataFormatBinary = false;
                test(dev);
            }
            finally
            {
                dev.CloseDevice();
                dev.Dispose();
                main.Dispose();
            }
        }

        [Fact]
        public void PotentiostaticStepGivesTheCellsStepResponse()
        {
            WithSimulator(dev =>
            {
                // 0.5 V for 0.3 s, a point every 10 ms.
                RunToEnd(dev, "StepNum[1]ActionId[43]DCStatc(0.5,vs Ref,0.01,0.3,AVERAGE,PSTAT," + Tail);

                Assert.Equal(30, dev.Data.NumPointsReady);
                double[] t = Values(dev, "Elapsed Time (s)");
                double[] e = Values(dev, "Potential (V)");
                // Signed as the status reply (the tile) shows it with the default convention,
                // cathodic negative: anodic, so positive.
                double[] i = Values(dev, "Current (A)");
                for (int n = 0; n < t.Length; n++)
                {
                    Assert.Equal(0.01 * (n + 1), t[n], 6);
                    Assert.InRange(e[n], 0.499, 0.501);
                    // The capacitor charges through R1: I = E/(R1+R2) + (E/R1 - E/(R1+R2)) e^(-t/tau).
                    double expected = 0.5 / (R1 + R2) + (0.5 / R1 - 0.5 / (R1 + R2)) * Math.Exp(-t[n] / Tau);
                    Assert.InRange(i[n], expected * 0.99, expected * 1.01);
                }
            });
        }

        [Fact]
        public void LinearSweepGivesResistiveAndCapacitiveCurrent()
        {
            WithSimulator(dev =>
            {
                // 0 to 0.5 V at 1 V/s, analog: a point every millivolt.
                RunToEnd(dev, "StepNum[1]ActionId[33]DCRamp_(0,vs Ref,0.5,vs Ref,1,0,ANALOG,PSTAT," + Tail);

                Assert.Equal(500, dev.Data.NumPointsReady);
                double[] t = Values(dev, "Elapsed Time (s)");
                double[] e = Values(dev, "Potential (V)");
                double[] i = Values(dev, "|Current| (A)");
                for (int n = 0; n < t.Length; n++)
                {
                    Assert.InRange(e[n], 1.0 * t[n] - 0.001, 1.0 * t[n] + 0.001);
                    if (t[n] < 10 * Tau)
                        continue;
                    // Once the start transient has gone: I = E/(R1+R2) + K^2 C dE/dt.
                    double expected = e[n] / (R1 + R2) + K * K * C * 1.0;
                    Assert.InRange(i[n], expected * 0.99, expected * 1.01);
                }
            });
        }

        [Fact]
        public void TheVirtualPotentiostatsSelfCheckPassesEveryRow()
        {
            WithSimulator(dev =>
            {
                using (VirtualPotentiostat vp = new VirtualPotentiostat(dev.MainForm))
                {
                    vp.Device = dev;
                    typeof(VirtualPotentiostat).GetMethod("btnSelfCheck_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vp, new object[] { null, EventArgs.Empty });
                    ListView lv = (ListView)typeof(VirtualPotentiostat).GetField("lvCheck", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vp);
                    // The supply rails and, last, the AuxOut output at 0 V.
                    Assert.Equal(18, lv.Items.Count);
                    Assert.All(lv.Items.Cast<ListViewItem>(), i => Assert.Equal(PowerSTAT.Languages.Strings.Passed, i.SubItems[3].Text));
                }
            });
        }

        [Fact]
        public void TheVirtualPotentiostatShowsDashesForAReadingAbove100V()
        {
            frmMain main = new frmMain();
            Device dev = new Device(PowerSTAT.Languages.Strings.NoInstrument, main, 1, null);
            try
            {
                // The instrument reports 150 V, which the readouts take as no valid reading.
                dev.HardwareAttached = true;
                typeof(Device).GetField("m_LastRequestedStatus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(dev, "150~0~0");
                using (VirtualPotentiostat vp = new VirtualPotentiostat(main))
                {
                    vp.Device = dev;
                    typeof(VirtualPotentiostat).GetMethod("timer1_Tick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vp, new object[] { null, EventArgs.Empty });
                    Steema.TeeChart.Styles.NumericGauge gauge = (Steema.TeeChart.Styles.NumericGauge)typeof(VirtualPotentiostat).GetField("numericGauge1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(vp);
                    Assert.Equal("---", gauge.Markers[1].Text);
                }
            }
            finally
            {
                dev.HardwareAttached = false;
                dev.Dispose();
                main.Dispose();
            }
        }

        [Fact]
        public void UpgradeWithoutAValidCodeKeepsTheSmallestModel()
        {
            WithSimulator(dev =>
            {
                Assert.True(dev.SendIOCommand("UPGR ~" + VersaStatCommonDefinitions.CAPABILITIES_FRA + "~", true));
                Assert.NotEqual("1", dev.GetResponse());

                Assert.True(dev.SendIOCommand("CAPS", true));
                Assert.Equal(VersaStatCommonDefinitions.CAPABILITIES_MODEL_100.ToString(), dev.GetResponse());
            });
        }
    }
}
