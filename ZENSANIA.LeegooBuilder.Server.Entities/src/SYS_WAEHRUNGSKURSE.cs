/*
 * Holds one rate record from a CURBASIS code to a CURZIEL code for an optional DATUMVON to
 * DATUMBIS range, with four separate nullable KURS values. It carries data only and performs no
 * conversion.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_WAEHRUNGSKURSE
    {
        public System.Guid SYS_WAEHRUNGSKURSE_ID { get; set; }
        /// <summary>
        /// Both range ends may be null, and nothing enforces that DATUMVON falls on or before
        /// DATUMBIS.
        /// </summary>
        public Nullable<System.DateTime> DATUMVON { get; set; }
        public Nullable<System.DateTime> DATUMBIS { get; set; }
        public string CURBASIS { get; set; }
        public string CURZIEL { get; set; }
        public Nullable<double> KURS { get; set; }
        public Nullable<double> KURS1 { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<double> KURS2 { get; set; }
        public Nullable<double> KURS3 { get; set; }
        /// <summary>
        /// This leaves every nullable field null and the key as Guid.Empty.
        /// </summary>
        public SYS_WAEHRUNGSKURSE() { }
    }
}
