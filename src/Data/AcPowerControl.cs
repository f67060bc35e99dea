namespace DalroVio.Data
{
    /// <summary>
    /// Tab "AC Power": the peak shift schedule, when to run on battery, and the battery level at which to switch back to AC
    /// </summary>
    public class AcPowerControl : ScheduleControl
    {
        public AcPowerControl()
        {
            // the threshold falls back to 10 when it can't be read; a failed read is kept in LastError
            if (caslWrap.GetBatterySwitchThresholdInfo() == 0)
            {
                // Reached only when the threshold read returns 0, so after a failed threshold read
                // LastError still holds that failure and no schedule read is attempted.
                caslWrap.GetPeakShiftInfo();
            }
            LoadDays(caslWrap.Sunday_PeakShift, caslWrap.Monday_PeakShift, caslWrap.Tuesday_PeakShift, caslWrap.Wednesday_PeakShift,
                caslWrap.Thursday_PeakShift, caslWrap.Friday_PeakShift, caslWrap.Saturday_PeakShift);
        }

        /// <summary>
        /// Kept equal to the fallback value that the threshold takes when it cannot be read.
        /// </summary>
        public uint MinimumThreshold { get { return 10; } }

        public uint Threshold
        {
            get { return caslWrap.BatterySwitchThreshold; }
            set
            {
                caslWrap.BatterySwitchThreshold = value;
                OnPropertyChanged(nameof(Threshold));
            }
        }

        /// <summary>
        /// Write Threshold to the BIOS
        /// </summary>
        public int SetSwitchThreshold()
        {
            // Returns the CASL result code, 0 on success.
            return caslWrap.SetBatterySwitchThresholdInfo(Threshold);
        }

        protected override int SaveSchedule(DaySettings[] days)
        {
            // Index 0 is Sunday, the order CASL expects.
            return caslWrap.SavePeakShiftSettings(days[0], days[1], days[2], days[3], days[4], days[5], days[6]);
        }
    }
}
