namespace DalroVio
{
    /// <summary>
    /// One day's period of a BIOS schedule, its start and stop as CASL writes them ("HH:mm:ss")
    /// </summary>
    public class DaySettings
    {
        /// <summary>
        /// A day with no period
        /// </summary>
        public DaySettings()
        {
        }

        public DaySettings(string startTime, string stopTime)
        {
            StartTime = startTime;
            StopTime = stopTime;
            Enable = !string.IsNullOrEmpty(startTime) && !string.IsNullOrEmpty(stopTime);
        }

        public bool Enable { get; private set; }

        public string StartTime { get; private set; }

        public string StopTime { get; private set; }
    }
}
