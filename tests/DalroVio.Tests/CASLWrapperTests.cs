/*
 * Each xUnit test here drives CASLWrapper through a save-then-read round trip, or a single call,
 * and checks the return code 0. Saves go through one wrapper and reads through a new one, which
 * shows that the values live in the shared store rather than in the wrapper instance. The last
 * test feeds XML straight to the reader to exercise its failure path.
 */
using System.Xml;
using Xunit;

namespace DalroVio.Tests
{
    // Through CASLWrapper against the CASL stand-in, whose store is shared: each test sets what it reads.
    public class CASLWrapperTests
    {
        /// <summary>
        /// A day with no period, so Enable is false.
        /// </summary>
        private static DaySettings Off()
        {
            return new DaySettings();
        }

        [Fact]
        public void PeakShiftScheduleIsSavedAndReadBack()
        {
            // The first argument is Sunday; Monday, read back below, is the second.
            Assert.Equal(0, new CASLWrapper().SavePeakShiftSettings(new DaySettings("16:00:00", "21:30:00"), Off(), Off(), Off(), Off(), Off(), Off()));

            CASLWrapper caslWrap = new CASLWrapper();
            Assert.Equal(0, caslWrap.GetPeakShiftInfo());
            Assert.True(caslWrap.Sunday_PeakShift.Enable);
            Assert.Equal("16:00:00", caslWrap.Sunday_PeakShift.StartTime);
            Assert.Equal("21:30:00", caslWrap.Sunday_PeakShift.StopTime);
            Assert.False(caslWrap.Monday_PeakShift.Enable);
        }

        [Fact]
        public void ChargingScheduleIsSavedAndReadBack()
        {
            // The fourth argument is Wednesday, and Thursday after it stays off.
            Assert.Equal(0, new CASLWrapper().SaveChargingSettings(Off(), Off(), Off(), new DaySettings("04:05:00", "09:10:00"), Off(), Off(), Off()));

            CASLWrapper caslWrap = new CASLWrapper();
            Assert.Equal(0, caslWrap.GetChargingInfo());
            Assert.True(caslWrap.Wednesday_Charging.Enable);
            Assert.Equal("04:05:00", caslWrap.Wednesday_Charging.StartTime);
            Assert.Equal("09:10:00", caslWrap.Wednesday_Charging.StopTime);
            Assert.False(caslWrap.Thursday_Charging.Enable);
        }

        [Fact]
        public void ClearSettingsEmptiesOnlyTheScheduleNamed()
        {
            CASLWrapper caslWrap = new CASLWrapper();
            // Friday is set in both schedules, so clearing one can be shown to leave the other
            // alone.
            caslWrap.SavePeakShiftSettings(Off(), Off(), Off(), Off(), Off(), new DaySettings("10:00:00", "11:00:00"), Off());
            caslWrap.SaveChargingSettings(Off(), Off(), Off(), Off(), Off(), new DaySettings("12:00:00", "13:00:00"), Off());

            Assert.Equal(0, caslWrap.ClearSettings("Charging"));

            Assert.Equal(0, caslWrap.GetChargingInfo());
            Assert.False(caslWrap.Friday_Charging.Enable);
            Assert.Equal(0, caslWrap.GetPeakShiftInfo());
            Assert.True(caslWrap.Friday_PeakShift.Enable);

            // The name is spelled "Peakshift", as the wrapper is given it here.
            Assert.Equal(0, caslWrap.ClearSettings("Peakshift"));

            Assert.Equal(0, caslWrap.GetPeakShiftInfo());
            Assert.False(caslWrap.Friday_PeakShift.Enable);
        }

        [Fact]
        public void BatterySwitchThresholdIsSetAndReadBack()
        {
            // 25 is above the minimum of 10 used by AcPowerControl, and different from the store's
            // initial 10.
            Assert.Equal(0, new CASLWrapper().SetBatterySwitchThresholdInfo(25));

            CASLWrapper caslWrap = new CASLWrapper();
            Assert.Equal(0, caslWrap.GetBatterySwitchThresholdInfo());
            Assert.Equal(25u, caslWrap.BatterySwitchThreshold);
        }

        [Fact]
        public void PowerControlIsEnabledInBiosSetup()
        {
            // Passes only while the store's "F10Setting.PowerControl.Enabled" entry is true.
            Assert.True(new CASLWrapper().IsPowerControlEnabled);
        }

        [Fact]
        public void ReadingXmlWithoutOutputDataFails()
        {
            XmlDocument xml = new XmlDocument();
            // Output has no Data child, so the reader must fail with ERROR_READ_XML_EXCEPTION and
            // leave a message in error.
            xml.LoadXml("<Result><Output /></Result>");

            CASLWrapper caslWrap = new CASLWrapper();

            Assert.Equal((int)Error.ErrorCode.ERROR_READ_XML_EXCEPTION, caslWrap.ReadPeakShiftInfoFromXML(xml));
            Assert.NotEmpty(caslWrap.error.LastErrorMsg);
        }
    }
}
