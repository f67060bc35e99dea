/*
 * Keeps one week of a BIOS schedule in parallel seven-slot arrays (enable, start, end and error
 * mark) and shows each slot to WPF binding as its own per-day property. A subclass reads the days
 * through caslWrap and passes them to LoadDays, and it supplies SaveSchedule to write them back.
 * Before saving, ValidatePeriods flags bad days through INotifyDataErrorInfo. SetSchedule then
 * formats the enabled days and hands them to SaveSchedule. ValidatePeriods only adds errors, so
 * ClearErrors has to run first, or marks from an earlier check stay.
 */
using DalroVio.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace DalroVio.Data
{
    /// <summary>
    /// A weekly BIOS schedule as the window shows it: each day's check box, period and error mark.
    /// Days are kept Sunday first, as CASL orders them.
    /// </summary>
    public abstract class ScheduleControl : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        /// Each instance has its own wrapper, and LastError reads this wrapper's error field, so it
        /// reflects calls made through this instance only.
        /// </summary>
        protected readonly CASLWrapper caslWrap = new CASLWrapper();

        /// <summary>
        /// Index 0 is Sunday and 6 is Saturday, which matches the (DayOfWeek) casts below, where
        /// Sunday is 0.
        /// </summary>
        private readonly bool[] enable = new bool[7];
        private readonly DateTime[] start = new DateTime[7];
        private readonly DateTime[] end = new DateTime[7];
        /// <summary>
        /// Every day starts with its mark hidden.
        /// </summary>
        private readonly Visibility[] error = Enumerable.Repeat(Visibility.Collapsed, 7).ToArray();
        /// <summary>
        /// Keyed by property name such as "MondayStart", with the message as the value; HasErrors
        /// is true while any key remains.
        /// </summary>
        private readonly Dictionary<string, string> errors = new Dictionary<string, string>();

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Error of the last CASL call
        /// </summary>
        public Error LastError { get { return caslWrap.error; } }

        /// <summary>
        /// Whether every day had Monday's settings when last saved
        /// </summary>
        public bool ApplyToAll { get; private set; }

        public bool HasErrors { get { return errors.Count > 0; } }

        /// <summary>
        /// Set takes the property name from CallerMemberName, so each setter raises PropertyChanged
        /// under its own name, even when the value is unchanged.
        /// </summary>
        public bool SundayEnable { get { return enable[0]; } set { Set(enable, 0, value); } }
        public bool MondayEnable { get { return enable[1]; } set { Set(enable, 1, value); } }
        public bool TuesdayEnable { get { return enable[2]; } set { Set(enable, 2, value); } }
        public bool WednesdayEnable { get { return enable[3]; } set { Set(enable, 3, value); } }
        public bool ThursdayEnable { get { return enable[4]; } set { Set(enable, 4, value); } }
        public bool FridayEnable { get { return enable[5]; } set { Set(enable, 5, value); } }
        public bool SaturdayEnable { get { return enable[6]; } set { Set(enable, 6, value); } }

        /// <summary>
        /// Only TimeOfDay is read by validation, saving and SetApplyToAll; the date part is
        /// whatever LoadDays or the control set.
        /// </summary>
        public DateTime SundayStart { get { return start[0]; } set { Set(start, 0, value); } }
        public DateTime MondayStart { get { return start[1]; } set { Set(start, 1, value); } }
        public DateTime TuesdayStart { get { return start[2]; } set { Set(start, 2, value); } }
        public DateTime WednesdayStart { get { return start[3]; } set { Set(start, 3, value); } }
        public DateTime ThursdayStart { get { return start[4]; } set { Set(start, 4, value); } }
        public DateTime FridayStart { get { return start[5]; } set { Set(start, 5, value); } }
        public DateTime SaturdayStart { get { return start[6]; } set { Set(start, 6, value); } }

        public DateTime SundayEnd { get { return end[0]; } set { Set(end, 0, value); } }
        public DateTime MondayEnd { get { return end[1]; } set { Set(end, 1, value); } }
        public DateTime TuesdayEnd { get { return end[2]; } set { Set(end, 2, value); } }
        public DateTime WednesdayEnd { get { return end[3]; } set { Set(end, 3, value); } }
        public DateTime ThursdayEnd { get { return end[4]; } set { Set(end, 4, value); } }
        public DateTime FridayEnd { get { return end[5]; } set { Set(end, 5, value); } }
        public DateTime SaturdayEnd { get { return end[6]; } set { Set(end, 6, value); } }

        /// <summary>
        /// Visible marks a day that failed ValidatePeriods.
        /// </summary>
        public Visibility SundayError { get { return error[0]; } set { Set(error, 0, value); } }
        public Visibility MondayError { get { return error[1]; } set { Set(error, 1, value); } }
        public Visibility TuesdayError { get { return error[2]; } set { Set(error, 2, value); } }
        public Visibility WednesdayError { get { return error[3]; } set { Set(error, 3, value); } }
        public Visibility ThursdayError { get { return error[4]; } set { Set(error, 4, value); } }
        public Visibility FridayError { get { return error[5]; } set { Set(error, 5, value); } }
        public Visibility SaturdayError { get { return error[6]; } set { Set(error, 6, value); } }

        public IEnumerable GetErrors(string propertyName)
        {
            string message;
            // A null name or a name with no error gives null; otherwise the result is a
            // one-message array.
            return propertyName != null && errors.TryGetValue(propertyName, out message) ? new[] { message } : null;
        }

        /// <summary>
        /// Remove every error and error mark
        /// </summary>
        public void ClearErrors()
        {
            // The keys are copied before clearing, so handlers of ErrorsChanged already see an
            // empty dictionary for every removed name.
            List<string> names = errors.Keys.ToList();
            errors.Clear();
            foreach (string name in names)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(name));
            }
            for (int day = 0; day < 7; day++)
            {
                // The name is passed explicitly because CallerMemberName would give "ClearErrors"
                // here; (DayOfWeek)0 + "Error" is "SundayError".
                Set(error, day, Visibility.Collapsed, (DayOfWeek)day + "Error");
            }
        }

        /// <summary>
        /// Each enabled day's period must end after it starts
        /// </summary>
        public bool ValidatePeriods()
        {
            bool result = true;
            for (int day = 0; day < 7; day++)
            {
                // Equal times also fail: 22:00 to 06:00 and 08:00 to 08:00 are both rejected. A
                // disabled day is skipped whatever its times.
                if (enable[day] && end[day].TimeOfDay <= start[day].TimeOfDay)
                {
                    // Both Start and End get the same message, so both controls show the error.
                    AddError((DayOfWeek)day + "Start");
                    AddError((DayOfWeek)day + "End");
                    Set(error, day, Visibility.Visible, (DayOfWeek)day + "Error");
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Write the seven days to the BIOS
        /// </summary>
        public bool SetSchedule()
        {
            DaySettings[] days = new DaySettings[7];
            for (int day = 0; day < 7; day++)
            {
                // A disabled day becomes a no-argument DaySettings (Enable false, null times). An
                // enabled 16:00 gives "16:00:00"; the invariant culture keeps the colons whatever
                // the user's locale.
                days[day] = enable[day] ? new DaySettings(start[day].ToString("HH:mm:ss", CultureInfo.InvariantCulture), end[day].ToString("HH:mm:ss", CultureInfo.InvariantCulture)) : new DaySettings();
            }
            // The result is true only when the subclass's CASL call returns 0.
            return SaveSchedule(days) == 0;
        }

        /// <summary>
        /// Keep whether every day now has Monday's settings
        /// </summary>
        public void SetApplyToAll()
        {
            // Monday (index 1) is the reference. Disabled days still have to match Monday's times,
            // so a week with every day disabled at midnight gives true.
            ApplyToAll = Enumerable.Range(0, 7).All(day => enable[day] == enable[1]
                && start[day].TimeOfDay == start[1].TimeOfDay && end[day].TimeOfDay == end[1].TimeOfDay);
        }

        /// <summary>
        /// Write the days, Sunday first, through the CASL call of this schedule
        /// </summary>
        protected abstract int SaveSchedule(DaySettings[] days);

        /// <summary>
        /// Take the days that CASL read, Sunday first; a day that it did not read has no period
        /// </summary>
        protected void LoadDays(params DaySettings[] days)
        {
            // At least seven entries are needed, Sunday first. A null entry or one with Enable
            // false is loaded as disabled, with both times at midnight today.
            for (int day = 0; day < 7; day++)
            {
                enable[day] = days[day] != null && days[day].Enable;
                // "16:00:00" parses to today at 16:00. The fields are written directly and raise
                // no PropertyChanged, so bindings already attached won't see the load.
                start[day] = enable[day] ? DateTime.Today + TimeSpan.Parse(days[day].StartTime) : DateTime.Today;
                end[day] = enable[day] ? DateTime.Today + TimeSpan.Parse(days[day].StopTime) : DateTime.Today;
            }
        }

        /// <summary>
        /// Protected so subclasses can notify for their own properties, as AcPowerControl does for
        /// Threshold.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void AddError(string propertyName)
        {
            // Every error carries the same resource message.
            errors[propertyName] = Resources.ScheduleInvalid;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        private void Set<T>(T[] values, int day, T value, [CallerMemberName] string propertyName = null)
        {
            values[day] = value;
            OnPropertyChanged(propertyName);
        }
    }
}
