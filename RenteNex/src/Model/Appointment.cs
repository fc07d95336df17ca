/*
 * Holds a scheduled entry with its start time, subject, note and client name. Info builds a
 * one-line summary from them.
 */
using System;

namespace RenteNex.Model
{
    public class Appointment
    {
        public static readonly int MaxDescriptionLength = 50;

        public int AppointmentId { get; set; }

        public DateTime Start { get; set; }

        public string Subject { get; set; }

        public string Note { get; set; }

        public string Client { get; set; }

        public string Info
        {
            get
            {
                string description = string.Empty;

                if (this.Note != null)
                {
                    // A 60-character note becomes its first 50 characters plus "...", and a null
                    // note leaves the description empty.
                    description = this.Note.Length > MaxDescriptionLength ? this.Note.Substring(0, MaxDescriptionLength) + "..." : this.Note;
                }

                return $"{this.Client}, {this.Subject} - {description}";
            }
        }
    }
}
