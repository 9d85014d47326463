/*
 * A standalone pair of texts, OBJTEXT1 under SPRACHE1 and OBJTEXT2 under SPRACHE2, grouped by a
 * WBUCH string. No logic ties the two sides together or checks that both are filled.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_TRANSLATION
    {
        public System.Guid SYS_TRANSLATION_ID { get; set; }
        public string WBUCH { get; set; }
        public string SPRACHE1 { get; set; }
        public string SPRACHE2 { get; set; }
        public string OBJTEXT1 { get; set; }
        public string OBJTEXT2 { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    }
}
