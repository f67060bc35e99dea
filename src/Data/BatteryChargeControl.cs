/*
 * Fills the inherited schedule editor with the battery charging periods read through caslWrap, and
 * writes an edited week back through the same wrapper.
 */
namespace DalroVio.Data
{
    /// <summary>
    /// Tab "Battery Charging": the schedule of when the battery may charge
    /// </summary>
    public class BatteryChargeControl : ScheduleControl
    {
        public BatteryChargeControl()
        {
            caslWrap.GetChargingInfo();
            LoadDays(caslWrap.Sunday_Charging, caslWrap.Monday_Charging, caslWrap.Tuesday_Charging, caslWrap.Wednesday_Charging,
                caslWrap.Thursday_Charging, caslWrap.Friday_Charging, caslWrap.Saturday_Charging);
        }

        protected override int SaveSchedule(DaySettings[] days)
        {
            // Indexes 0 to 6 run Sunday to Saturday, the same order in which the constructor
            // passed the days to LoadDays.
            return caslWrap.SaveChargingSettings(days[0], days[1], days[2], days[3], days[4], days[5], days[6]);
        }
    }
}
