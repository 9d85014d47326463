/*
 * Holds a flat STAMM_DGTEXTWDH record with no links to other entities. It carries WDHART,
 * BELEGART, BENENNUNG, eleven numbered OPTION strings, many string and nullable int settings, and
 * two byte arrays, FILEDATA and KOMMENTAR. With no collections there is no constructor, so every
 * property except STAMM_DGTEXTWDH_ID starts null.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_DGTEXTWDH
    {
        public System.Guid STAMM_DGTEXTWDH_ID { get; set; }
        public Nullable<int> WDHART { get; set; }
        public string BENENNUNG { get; set; }
        /// <summary>
        /// OPTION1 to OPTION11 are separate properties rather than a list, so code that handles all
        /// of them must name each one.
        /// </summary>
        public string OPTION1 { get; set; }
        public string OPTION2 { get; set; }
        public string OPTION3 { get; set; }
        public string OPTION4 { get; set; }
        public string OPTION5 { get; set; }
        public string OPTION6 { get; set; }
        public string OPTION7 { get; set; }
        public string OPTION8 { get; set; }
        public string OPTION9 { get; set; }
        public string OPTION10 { get; set; }
        public string OPTION11 { get; set; }
        public string LEVEL { get; set; }
        public string OLEVEL { get; set; }
        public string AOSELECT { get; set; }
        public string DEL_ATTRIB { get; set; }
        /// <summary>
        /// Settings such as KALKFLAG, VIEWONLY and the SHOW properties are nullable ints, so a
        /// reader has to decide how to treat null as well as 0 and other values.
        /// </summary>
        public Nullable<int> BELEGART { get; set; }
        public Nullable<int> KALKFLAG { get; set; }
        public Nullable<int> VIEWONLY { get; set; }
        public string OPERAND { get; set; }
        public Nullable<int> IFLANGTEXT { get; set; }
        public string AUSGLEVATTRIB { get; set; }
        public Nullable<int> SHOWINCOTERMS { get; set; }
        public Nullable<int> SHOWDISCOUNT { get; set; }
        public Nullable<int> SHOWTAX { get; set; }
        public Nullable<int> SHOWSUBBEN { get; set; }
        public string GRUPPIERUNG { get; set; }
        public string EFIELDVALUE { get; set; }
        public string EFIELD { get; set; }
        public string EOPERAND { get; set; }
        public Nullable<int> HASPOSNO { get; set; }
        public string INKLUSIVLEVEL { get; set; }
        public Nullable<int> VIEW_INPUT_STATUS { get; set; }
        public Nullable<int> VIEW_REQUIREMENT_CLASS { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        /// <summary>
        /// KOMMENTAR is stored as bytes, not as a string, so any text in it must be decoded by the
        /// caller.
        /// </summary>
        public byte[] KOMMENTAR { get; set; }
    }
}
