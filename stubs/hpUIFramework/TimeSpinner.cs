// Stand-in for HP's UI library hpUIFramework, which can't be had: a small time control.
// It shows Time as HH:mm and takes a time of day typed into it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace hpUIFramework
{
    public class TimeSpinner : UserControl
    {
        public static readonly DependencyProperty TimeProperty = DependencyProperty.Register("Time", typeof(DateTime), typeof(TimeSpinner),
            new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((TimeSpinner)d).ShowTime()));

        private readonly TextBox text = new TextBox { VerticalContentAlignment = VerticalAlignment.Center };

        public TimeSpinner()
        {
            Content = text;
            ShowTime();
            text.LostKeyboardFocus += (s, e) => ReadTime();
            text.KeyDown += (s, e) => { if (e.Key == Key.Enter) ReadTime(); };

            // the text box marks its mouse presses handled: let them reach the spinner's MouseDown handlers
            AddHandler(MouseDownEvent, new MouseButtonEventHandler((s, e) => e.Handled = false), true);
        }

        public DateTime Time
        {
            get { return (DateTime)GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        private void ShowTime()
        {
            text.Text = Time.ToString("HH:mm");
        }

        private void ReadTime()
        {
            TimeSpan time;
            if (TimeSpan.TryParse(text.Text, out time) && time >= TimeSpan.Zero && time < TimeSpan.FromDays(1))
            {
                Time = Time.Date + time;
            }
            ShowTime();
        }
    }
}
