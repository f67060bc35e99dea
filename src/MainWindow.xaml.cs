/*
 * Drives a settings window for two weekly schedules, an AC one held in an AcPowerControl and a
 * battery one held in a BatteryChargeControl, plus a switch threshold typed into a text box. The
 * constructor builds both models and binds them to their panels. Edits in the spinners, day
 * selectors and threshold box only mark the window as changed by enabling Apply, and the
 * apply-to-all boxes copy Monday's times and enable flag to the other six days. Apply runs a fixed
 * chain: copy the spinner times into the models, validate each schedule, check the two for
 * same-day overlap, save the threshold, clear the stored Charging and Peakshift settings, then
 * write both schedules. Each step runs only if every earlier one succeeded, and Closing reuses the
 * same chain when the user chooses to save.
 */
using hpUIFramework;
using DalroVio.Data;
using DalroVio.Properties;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;

namespace DalroVio
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : StyleWindow
    {
        /// <summary>
        /// Model behind both the AC panel and the switch panel; its LastError is read after
        /// construction, after a failed threshold save and after a failed AC save.
        /// </summary>
        private AcPowerControl ac = null;
        /// <summary>
        /// Model behind the battery panel; it is checked against ac day by day, so a clash flags
        /// the same day on both.
        /// </summary>
        private BatteryChargeControl battery = null;

        /// <summary>
        /// Builds and binds both models; a nonzero error code from either one only shows a message
        /// and does not stop the window from opening.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Battery apply-to-all starts unchecked, so the battery Monday handlers do not copy
            // times while the fields first fill.
            this.checkBatteryApplyToAll.IsChecked = false;

            ac = new AcPowerControl();
            battery = new BatteryChargeControl();

            // init scheduler error
            if ((ac.LastError.LastErrorCode != 0) || (battery.LastError.LastErrorCode != 0))
            {
                textMessage.Text = Properties.Resources.ErrorLoadingData;
                textMessage.Visibility = Visibility.Visible;
            }

            // The panels are bound even when loading reported an error; the AC and switch panels
            // share the same model.
            panelAc.DataContext = ac;
            panelSwitch.DataContext = ac;
            panelBattery.DataContext = battery;
        }

        /// <summary>
        /// Closes the splash screen at once, then turns Apply off and sets the rest-of-days borders
        /// to match the two checkboxes.
        /// </summary>
        private void StyleWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // force the splash screen off once the main window Loads
            try
            {
                // Any failure reaching or closing the splash screen is logged and ignored, so the
                // rest of this handler still runs.
                App currentApp = (App)System.Windows.Application.Current;

                if (currentApp.AppSplashScreen != null)
                {
                    currentApp.AppSplashScreen.Close(new TimeSpan()); // splash disappears immediately
                }
            }
            catch (Exception ex)
            {
                Global.log.Error("Splash screen crashed: " + ex.Message);
            }

            // The change handlers enable Apply whenever a field changes, including when bound
            // values first fill the fields, so Apply is reset here to start with no pending
            // changes.
            EnableButtons(false);

            // IsChecked is nullable, so only true shows a border; false or null collapses it.
            borderAcRestOfDays.Visibility = this.checkAcApplyToAll.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            borderBatteryRestOfDays.Visibility = this.checkBatteryApplyToAll.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Apply being enabled is the window's only sign of unsaved changes, so the prompt appears
        /// only then.
        /// </summary>
        private void StyleWindow_Closing(object sender, CancelEventArgs e)
        {
            if (buttonApply.IsEnabled)
            {
                // show a message only if Apply button is enabled.
                MessageBoxResult result = MessageBox.Show(Properties.Resources.UnsavedDataConfirm, Properties.Resources.Title, MessageBoxButton.YesNoCancel);

                switch (result)
                {
                    // close without saving
                    case MessageBoxResult.No:

                        break;

                    // save before closing
                    case MessageBoxResult.Yes:

                        // Saving reuses the Apply handler with null arguments, which it does not
                        // read. Apply hides textMessage first and shows it only on failure, so a
                        // visible message here means the save failed and the close is cancelled,
                        // keeping the edits.
                        buttonApply_Click(null, null);
                        if (textMessage.Visibility == Visibility.Visible)
                        {
                            e.Cancel = true;
                        }
                        break;

                    // cancel close
                    case MessageBoxResult.Cancel:

                        // Keeps the window open with all edits untouched.
                        e.Cancel = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Each step runs only if every earlier one succeeded, so textMessage ends up holding the
        /// text of the first failure. Example: valid AC periods but invalid battery periods leave
        /// ScheduleInvalid, and overlap, threshold and saving are skipped.
        /// </summary>
        private void buttonApply_Click(object sender, RoutedEventArgs e)
        {
            bool success = false;

            // Hidden at the start so that afterwards visibility alone tells whether this run
            // failed; Closing relies on that.
            textMessage.Visibility = Visibility.Hidden;

            // clear errors for all the INotifyDataErrorInfo object
            this.ac.ClearErrors();
            this.battery.ClearErrors();

            // The models must hold the spinner times before any validation below reads them.
            UpdateTimeSpinnerControls();

            // check peakshift bounds
            success = ac.ValidatePeriods();
            if (!success)
            {
                textMessage.Text = Properties.Resources.ScheduleInvalid;
            }

            if (success == true)
            {
                // check battery bounds
                success = battery.ValidatePeriods();
                if (!success)
                {
                    textMessage.Text = Properties.Resources.ScheduleInvalid;
                }
            }

            // check schedule overlaps
            if (success == true)
            {
                // Also flags every clashing day on both models, not just the first.
                success = ValidateScheduleOverlap();
                if (!success)
                {
                    textMessage.Text = Properties.Resources.ScheduleOverlapped;
                }
            }

            // check switch threshold
            if (success == true)
            {
                // The threshold is written to the system here, before the stored settings are
                // cleared and before either schedule is saved.
                success = UpdateSwitchThreshold();
                if (!success)
                {
                    textMessage.Text = ac.LastError.LastErrorMsg;
                }
            }

            // clear out settings in bios.
            if (success == true)
            {
                // ClearSettings writes its own error text, so only the flag changes here.
                int result = ClearSettings();
                if (result != 0)
                {
                    success = false;
                }
            }

            // set attributes.
            if (success)
            {
                // If this or the battery save fails, the Charging and Peakshift settings have
                // already been cleared by the step above.
                success = ac.SetSchedule();
                if (!success)
                {
                    textMessage.Text = ac.LastError.LastErrorMsg;
                }
            }

            if (success)
            {
                success = battery.SetSchedule();
                if (!success)
                {
                    textMessage.Text = battery.LastError.LastErrorMsg;
                }
            }

            // reset the apply to all checkbox settings when saving the settings
            if (success)
            {
                // Reached only after both schedules were written.
                ac.SetApplyToAll();
                battery.SetApplyToAll();
            }

            // enable or disable apply button and Status text info message
            if (success)
            {
                // Disabling Apply marks everything as saved, so Closing will not prompt.
                EnableButtons(false);
            }
            else
            {
                // Apply stays enabled on failure, so the edits remain pending.
                textMessage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Returns 0 when both clears succeed, otherwise the first nonzero code. Peakshift is
        /// cleared only after Charging succeeds, and either failure copies the wrapper's
        /// LastErrorMsg into textMessage.
        /// </summary>
        private int ClearSettings()
        {
            int result = 0;

            // create a CASLWrapper instance
            CASLWrapper caslWrap = new CASLWrapper();

            result = caslWrap.ClearSettings("Charging");
            if (result == 0)
            {
                // clear peakshift off of system
                result = caslWrap.ClearSettings("Peakshift");
                if (result != 0)
                {
                    textMessage.Text = caslWrap.error.LastErrorMsg;
                }
            }
            else
            {
                textMessage.Text = caslWrap.error.LastErrorMsg;
            }
            return result;
        }

        /// <summary>
        /// Each line writes the model's own value back if it already equals the spinner, else the
        /// spinner's value, so either way the model ends equal to the spinner. Covers all fourteen
        /// AC and fourteen battery start and end times.
        /// </summary>
        private void UpdateTimeSpinnerControls()
        {
            ac.MondayStart = ac.MondayStart == this.timeAcMonStart.Time ? ac.MondayStart : this.timeAcMonStart.Time;
            ac.MondayEnd = ac.MondayEnd == this.timeAcMonEnd.Time ? ac.MondayEnd : this.timeAcMonEnd.Time;
            ac.TuesdayStart = ac.TuesdayStart == this.timeAcTueStart.Time ? ac.TuesdayStart : this.timeAcTueStart.Time;
            ac.TuesdayEnd = ac.TuesdayEnd == this.timeAcTueEnd.Time ? ac.TuesdayEnd : this.timeAcTueEnd.Time;
            ac.WednesdayStart = ac.WednesdayStart == this.timeAcWedStart.Time ? ac.WednesdayStart : this.timeAcWedStart.Time;
            ac.WednesdayEnd = ac.WednesdayEnd == this.timeAcWedEnd.Time ? ac.WednesdayEnd : this.timeAcWedEnd.Time;
            ac.ThursdayStart = ac.ThursdayStart == this.timeAcThuStart.Time ? ac.ThursdayStart : this.timeAcThuStart.Time;
            ac.ThursdayEnd = ac.ThursdayEnd == this.timeAcThuEnd.Time ? ac.ThursdayEnd : this.timeAcThuEnd.Time;
            ac.FridayStart = ac.FridayStart == this.timeAcFriStart.Time ? ac.FridayStart : this.timeAcFriStart.Time;
            ac.FridayEnd = ac.FridayEnd == this.timeAcFriEnd.Time ? ac.FridayEnd : this.timeAcFriEnd.Time;
            ac.SaturdayStart = ac.SaturdayStart == this.timeAcSatStart.Time ? ac.SaturdayStart : this.timeAcSatStart.Time;
            ac.SaturdayEnd = ac.SaturdayEnd == this.timeAcSatEnd.Time ? ac.SaturdayEnd : this.timeAcSatEnd.Time;
            ac.SundayStart = ac.SundayStart == this.timeAcSunStart.Time ? ac.SundayStart : this.timeAcSunStart.Time;
            ac.SundayEnd = ac.SundayEnd == this.timeAcSunEnd.Time ? ac.SundayEnd : this.timeAcSunEnd.Time;
            battery.MondayStart = battery.MondayStart == this.timeBatteryMonStart.Time ? battery.MondayStart : this.timeBatteryMonStart.Time;
            battery.MondayEnd = battery.MondayEnd == this.timeBatteryMonEnd.Time ? battery.MondayEnd : this.timeBatteryMonEnd.Time;
            battery.TuesdayStart = battery.TuesdayStart == this.timeBatteryTueStart.Time ? battery.TuesdayStart : this.timeBatteryTueStart.Time;
            battery.TuesdayEnd = battery.TuesdayEnd == this.timeBatteryTueEnd.Time ? battery.TuesdayEnd : this.timeBatteryTueEnd.Time;
            battery.WednesdayStart = battery.WednesdayStart == this.timeBatteryWedStart.Time ? battery.WednesdayStart : this.timeBatteryWedStart.Time;
            battery.WednesdayEnd = battery.WednesdayEnd == this.timeBatteryWedEnd.Time ? battery.WednesdayEnd : this.timeBatteryWedEnd.Time;
            battery.ThursdayStart = battery.ThursdayStart == this.timeBatteryThuStart.Time ? battery.ThursdayStart : this.timeBatteryThuStart.Time;
            battery.ThursdayEnd = battery.ThursdayEnd == this.timeBatteryThuEnd.Time ? battery.ThursdayEnd : this.timeBatteryThuEnd.Time;
            battery.FridayStart = battery.FridayStart == this.timeBatteryFriStart.Time ? battery.FridayStart : this.timeBatteryFriStart.Time;
            battery.FridayEnd = battery.FridayEnd == this.timeBatteryFriEnd.Time ? battery.FridayEnd : this.timeBatteryFriEnd.Time;
            battery.SaturdayStart = battery.SaturdayStart == this.timeBatterySatStart.Time ? battery.SaturdayStart : this.timeBatterySatStart.Time;
            battery.SaturdayEnd = battery.SaturdayEnd == this.timeBatterySatEnd.Time ? battery.SaturdayEnd : this.timeBatterySatEnd.Time;
            battery.SundayStart = battery.SundayStart == this.timeBatterySunStart.Time ? battery.SundayStart : this.timeBatterySunStart.Time;
            battery.SundayEnd = battery.SundayEnd == this.timeBatterySunEnd.Time ? battery.SundayEnd : this.timeBatterySunEnd.Time;
        }

        /// <summary>
        /// Returns false only when both schedules are enabled and their times of day intersect;
        /// date parts are ignored. The test is inclusive, so touching ends count. Example: AC
        /// 08:00-12:00 with battery 12:00-14:00 gives 12:00 &lt;= 12:00 and 14:00 &gt;= 08:00, a
        /// clash; battery 13:00-14:00 fails 13:00 &lt;= 12:00 and passes.
        /// </summary>
        private bool ValidateSchedule(bool enable1, DateTime start1, DateTime end1, bool enable2, DateTime start2, DateTime end2)
        {
            bool result = true;

            if (enable1 == true)
            {
                if (enable2 == true)
                {
                    if (start2.TimeOfDay <= end1.TimeOfDay && end2.TimeOfDay >= start1.TimeOfDay)
                    {
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Checks all seven days without stopping at the first clash, so every clashing day gets
        /// its Error visibility set on both models; the result is false if any day clashes.
        /// </summary>
        private bool ValidateScheduleOverlap()
        {
            bool result = true;

            if (!ValidateSchedule(this.ac.MondayEnable, ac.MondayStart, ac.MondayEnd, this.battery.MondayEnable, this.battery.MondayStart, this.battery.MondayEnd))
            {
                ac.MondayError = Visibility.Visible;
                this.battery.MondayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.TuesdayEnable, ac.TuesdayStart, ac.TuesdayEnd, this.battery.TuesdayEnable, this.battery.TuesdayStart, this.battery.TuesdayEnd))
            {
                ac.TuesdayError = Visibility.Visible;
                this.battery.TuesdayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.WednesdayEnable, ac.WednesdayStart, ac.WednesdayEnd, this.battery.WednesdayEnable, this.battery.WednesdayStart, this.battery.WednesdayEnd))
            {
                ac.WednesdayError = Visibility.Visible;
                this.battery.WednesdayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.ThursdayEnable, ac.ThursdayStart, ac.ThursdayEnd, this.battery.ThursdayEnable, this.battery.ThursdayStart, this.battery.ThursdayEnd))
            {
                ac.ThursdayError = Visibility.Visible;
                this.battery.ThursdayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.FridayEnable, ac.FridayStart, ac.FridayEnd, this.battery.FridayEnable, this.battery.FridayStart, this.battery.FridayEnd))
            {
                ac.FridayError = Visibility.Visible;
                this.battery.FridayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.SaturdayEnable, ac.SaturdayStart, ac.SaturdayEnd, this.battery.SaturdayEnable, this.battery.SaturdayStart, this.battery.SaturdayEnd))
            {
                ac.SaturdayError = Visibility.Visible;
                this.battery.SaturdayError = Visibility.Visible;
                result = false;
            }

            if (!ValidateSchedule(this.ac.SundayEnable, ac.SundayStart, ac.SundayEnd, this.battery.SundayEnable, this.battery.SundayStart, this.battery.SundayEnd))
            {
                ac.SundayError = Visibility.Visible;
                this.battery.SundayError = Visibility.Visible;
                result = false;
            }

            return result;
        }

        /// <summary>
        /// An empty box falls back to the model's MinimumThreshold before saving.
        /// SetSwitchThreshold returns 0 on success; any other value makes this return false, and
        /// the caller then shows ac.LastError.LastErrorMsg.
        /// </summary>
        private bool UpdateSwitchThreshold()
        {
            bool success = true;
            if (textSwitch.Text.Length == 0)
            {
                ac.Threshold = ac.MinimumThreshold;
            }

            int savedThreshold = ac.SetSwitchThreshold();

            if (savedThreshold != 0)
            {
                success = false;
            }
            return success;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Lets only input that parses as an integer into the threshold box; anything else is
        /// marked handled and dropped. For numbers it builds the new text itself and marks the
        /// event handled, so the TextBox does not insert the input a second time.
        /// </summary>
        private void textSwitch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox tb = sender as TextBox;

            // if user has typed something before the field got the chance to format, then standarize the text
            tb.Text = tb.Text.Replace(Environment.NewLine, "");

            int number;
            // e.Text is only the newly typed text, not the box contents.
            bool isNumber = int.TryParse(e.Text, out number);

            if (isNumber && tb != null)
            {
                // Example: box 1234 with 23 selected (start 1, length 2) and 9 typed: text becomes
                // 14 with caret 1, then 194 with caret 2.
                int caretIndex = tb.CaretIndex;
                string text = tb.Text;

                // delete selection if any
                if (tb.SelectionLength > 0)
                {
                    // delete selected text from text
                    text = text.Substring(0, tb.SelectionStart) + text.Substring(tb.SelectionStart + tb.SelectionLength);

                    // position caret where the selection started
                    caretIndex = tb.SelectionStart;
                }

                // early exit, if max length has been reached
                if (tb.Text.Length == tb.MaxLength)
                {
                    // Leaving the event unhandled hands the keystroke to the TextBox's own
                    // handling, which applies MaxLength. The test uses the length before any
                    // selection is removed; with MaxLength 0 it matches only an empty box.
                    e.Handled = false;
                    return;
                }

                // insert new char into string
                text = text.Substring(0, caretIndex) + e.Text + (caretIndex < tb.Text.Length ? text.Substring(caretIndex) : string.Empty);

                // advance the caret 1 posicion
                caretIndex++;

                // keep the caret within the text
                if (caretIndex > text.Length)
                {
                    // Guard only; the caret normally already lies within the new text.
                    caretIndex = text.Length;
                }

                // asign text back to textbox    
                tb.Text = text;

                // put caret back to the last position
                tb.CaretIndex = caretIndex;

                // make sure we don't have active selection
                tb.SelectionStart = caretIndex;
                tb.SelectionLength = 0;

                // Handled, so the default insert does not add the digit again.
                e.Handled = true;
            }
            else
            {
                // Non-numeric input is swallowed.
                e.Handled = true;
            }
        }

        /// <summary>
        /// On leaving the box, anything that is not an integer from MinimumThreshold to 99
        /// inclusive, including an empty box, becomes MinimumThreshold. Example: 120 or abc both
        /// become the minimum.
        /// </summary>
        private void textSwitch_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            int number;
            bool isNumber = int.TryParse(textSwitch.Text, out number);
            if (!isNumber || ((number < ac.MinimumThreshold) || (number > 99)))
            {
                textSwitch.Text = ac.MinimumThreshold.ToString();
            }
        }

        /// <summary>
        /// The null check covers change handlers firing while InitializeComponent is still loading
        /// the XAML, before buttonApply is assigned.
        /// </summary>
        private void EnableButtons(bool state)
        {
            if (buttonApply != null)
            {
                buttonApply.IsEnabled = state;
            }
        }

        /// <summary>
        /// Any edit to the threshold text counts as an unsaved change.
        /// </summary>
        private void textSwitch_TextChanged(object sender, TextChangedEventArgs e)
        {
            EnableButtons(true);
        }

        /// <summary>
        /// Toggling a day counts as an unsaved change.
        /// </summary>
        private void DaySelector_Click(object sender, RoutedEventArgs e)
        {
            EnableButtons(true);
        }

        /// <summary>
        /// With apply-to-all checked on the visible tab, copies Monday's enable flag to the other
        /// days; any tab other than the AC tab is treated as the battery tab.
        /// </summary>
        private void MondaySelector_Click(object sender, RoutedEventArgs e)
        {
            if(tabAcControl.IsSelected)
            {
                if (checkAcApplyToAll.IsChecked == true)
                {
                    SetAcControlDaySelector();
                }
            }
            else
            {
                if (checkBatteryApplyToAll.IsChecked == true)
                {
                    SetBatteryControlDaySelector();
                }
            }
            EnableButtons(true);
        }

        /// <summary>
        /// Clicking a spinner counts as an unsaved change, even if no value changes.
        /// </summary>
        private void TimeSpinner_MouseDown(object sender, MouseButtonEventArgs e)
        {
            EnableButtons(true);
        }

        /// <summary>
        /// Checking copies Monday's start and end spinner times to the other six battery days. The
        /// enable flags are copied from Monday whether the box was checked or unchecked, and
        /// unchecking leaves the copied values in place.
        /// </summary>
        private void checkBatteryApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            if (checkBatteryApplyToAll.IsChecked == true)
            {
                timeBatteryTueStart.Time = timeBatteryWedStart.Time = timeBatteryThuStart.Time = timeBatteryFriStart.Time = timeBatterySatStart.Time = timeBatterySunStart.Time = timeBatteryMonStart.Time;
                timeBatteryTueEnd.Time = timeBatteryWedEnd.Time = timeBatteryThuEnd.Time = timeBatteryFriEnd.Time = timeBatterySatEnd.Time = timeBatterySunEnd.Time = timeBatteryMonEnd.Time;
            }
            this.borderBatteryRestOfDays.Visibility = checkBatteryApplyToAll.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            EnableButtons(true);
            SetBatteryControlDaySelector();
        }

        private void SetBatteryControlDaySelector()
        {
            // Chained assignment runs right to left, so every day from Tuesday to Sunday gets
            // MondayEnable.
            battery.TuesdayEnable = battery.WednesdayEnable = battery.ThursdayEnable = battery.FridayEnable = battery.SaturdayEnable = battery.SundayEnable = battery.MondayEnable;
        }

        /// <summary>
        /// AC twin of the battery handler; here the day flags are copied before Apply is enabled.
        /// </summary>
        private void checkAcApplyToAll_Click(object sender, RoutedEventArgs e)
        {
            if (checkAcApplyToAll.IsChecked == true)
            {
                timeAcTueStart.Time = timeAcWedStart.Time = timeAcThuStart.Time = timeAcFriStart.Time = timeAcSatStart.Time = timeAcSunStart.Time = timeAcMonStart.Time;
                timeAcTueEnd.Time = timeAcWedEnd.Time = timeAcThuEnd.Time = timeAcFriEnd.Time = timeAcSatEnd.Time = timeAcSunEnd.Time = timeAcMonEnd.Time;
            }
            this.borderAcRestOfDays.Visibility = checkAcApplyToAll.IsChecked == true ? Visibility.Visible : Visibility.Collapsed;
            SetAcControlDaySelector();
            EnableButtons(true);
        }

        private void SetAcControlDaySelector()
        {
            ac.TuesdayEnable = ac.WednesdayEnable = ac.ThursdayEnable = ac.FridayEnable = ac.SaturdayEnable = ac.SundayEnable = ac.MondayEnable;
        }

        /// <summary>
        /// Keeps the other battery end times equal to Monday's while apply-to-all is checked. The
        /// null test covers calls during XAML loading, before the field is assigned; Apply is left
        /// alone in that case too.
        /// </summary>
        private void BatteryMonEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (checkBatteryApplyToAll != null)
            {
                if (checkBatteryApplyToAll.IsChecked == true)
                {
                    timeBatteryTueEnd.Time = timeBatteryWedEnd.Time = timeBatteryThuEnd.Time = timeBatteryFriEnd.Time = timeBatterySatEnd.Time = timeBatterySunEnd.Time = timeBatteryMonEnd.Time;
                }
                EnableButtons(true);
            }
        }

        /// <summary>
        /// Same as the end-time handler, for the battery start times.
        /// </summary>
        private void BatteryMonStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (checkBatteryApplyToAll != null)
            {
                if (checkBatteryApplyToAll.IsChecked == true)
                {
                    timeBatteryTueStart.Time = timeBatteryWedStart.Time = timeBatteryThuStart.Time = timeBatteryFriStart.Time = timeBatterySatStart.Time = timeBatterySunStart.Time = timeBatteryMonStart.Time;
                }
                EnableButtons(true);
            }
        }

        /// <summary>
        /// Mirrors Monday's AC start time to the other days while AC apply-to-all is checked.
        /// </summary>
        private void AcMonStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (checkAcApplyToAll != null)
            {
                if (checkAcApplyToAll.IsChecked == true)
                {
                    timeAcTueStart.Time = timeAcWedStart.Time = timeAcThuStart.Time = timeAcFriStart.Time = timeAcSatStart.Time = timeAcSunStart.Time = timeAcMonStart.Time;
                }
                EnableButtons(true);
            }
        }

        /// <summary>
        /// Mirrors Monday's AC end time to the other days while AC apply-to-all is checked.
        /// </summary>
        private void AcMonEnd_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (checkAcApplyToAll != null)
            {
                if (checkAcApplyToAll.IsChecked == true)
                {
                    timeAcTueEnd.Time = timeAcWedEnd.Time = timeAcThuEnd.Time = timeAcFriEnd.Time = timeAcSatEnd.Time = timeAcSunEnd.Time = timeAcMonEnd.Time;
                }
                EnableButtons(true);
            }
        }
    }
}
