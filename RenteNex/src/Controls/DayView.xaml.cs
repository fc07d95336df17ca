using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using RenteNex.Model;

namespace RenteNex.Controls
{
    /// <summary>
    /// The scheduler's day: its time slots, bound to a SchedulerMasterViewModel.
    /// </summary>
    public partial class DayView : UserControl
    {
        public DayView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// Turns the scheduler's day and its appointments into the day's TimeItems.
    /// </summary>
    public class TimeItemsConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is DateTime day && values[1] is IEnumerable<Appointment> appointments)
                return TimeItem.ForDay(day, appointments);
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
