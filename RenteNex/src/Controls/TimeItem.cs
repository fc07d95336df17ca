using System;
using System.Collections.Generic;
using System.Linq;
using RenteNex.Model;

namespace RenteNex.Controls
{
    /// <summary>
    /// One half-hour slot of the scheduler's day, with the booking that starts in it, if any.
    /// </summary>
    public class TimeItem
    {
        public const int FirstHour = 8;
        public const int LastHour = 18;
        public const int SlotMinutes = 30;

        public int Hour { get; set; }

        public int Minute { get; set; }

        public Appointment Appointment { get; set; }

        /// <summary>
        /// The slots of the day from FirstHour to LastHour, each holding the first of the
        /// appointments that starts within it.
        /// </summary>
        public static List<TimeItem> ForDay(DateTime day, IEnumerable<Appointment> appointments)
        {
            var items = new List<TimeItem>();
            var byStart = appointments.OrderBy(x => x.Start).ToList();
            for (DateTime start = day.Date.AddHours(FirstHour); start < day.Date.AddHours(LastHour); start = start.AddMinutes(SlotMinutes))
            {
                DateTime end = start.AddMinutes(SlotMinutes);
                items.Add(new TimeItem
                {
                    Hour = start.Hour,
                    Minute = start.Minute,
                    Appointment = byStart.FirstOrDefault(x => x.Start >= start && x.Start < end)
                });
            }
            return items;
        }
    }
}
