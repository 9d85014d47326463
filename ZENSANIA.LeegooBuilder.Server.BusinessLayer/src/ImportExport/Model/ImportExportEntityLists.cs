/*
 * Models the payload of a configuration export as one list per entity type, plus metadata about
 * who exported it and from where. The importer relies on each list property being named exactly
 * like its element type and on declaration order.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model
{
    public class ImportExportEntityLists
    {
        public List<KONFIG_BELEG> KONFIG_BELEG { get; set; }
        /// <summary>
        /// Marked for support use; the importer excludes these lists by their CUSTOMDEFINITION
        /// name, not by this attribute.
        /// </summary>
        [Description("OnlyForSupport")]
        public List<KONFIG_BELEG_CUSTOMDEFINITION> KONFIG_BELEG_CUSTOMDEFINITION { get; set; }
        public List<KONFIG_BELEG_CUSTOMVALUE> KONFIG_BELEG_CUSTOMVALUE { get; set; }
        public List<KONFIG_PROJEKT> KONFIG_PROJEKT { get; set; }
        [Description("OnlyForSupport")]
        public List<KONFIG_PROJEKT_CUSTOMDEFINITION> KONFIG_PROJEKT_CUSTOMDEFINITION { get; set; }
        public List<KONFIG_PROJEKT_CUSTOMVALUE> KONFIG_PROJEKT_CUSTOMVALUE { get; set; }
        public List<KONFIG_BASE> KONFIG_BASE { get; set; }
        public List<KONFIG_BASEVARFIELD> KONFIG_BASEVARFIELD { get; set; }
        [Description("OnlyForSupport")]
        public List<KONFIG_BASE_CUSTOMDEFINITION> KONFIG_BASE_CUSTOMDEFINITION { get; set; }
        public List<KONFIG_BASE_CUSTOMVALUE> KONFIG_BASE_CUSTOMVALUE { get; set; }
        public List<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }
        public List<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }
        public List<KONFIG_DICTIONARY> KONFIG_DICTIONARY { get; set; }
        public List<KONFIG_EDITING> KONFIG_EDITING { get; set; }
        public List<KONFIG_ENTRY> KONFIG_ENTRY { get; set; }
        public List<KONFIG_TEXT> KONFIG_TEXT { get; set; }
        public List<KONFIG_TEXTBELEG> KONFIG_TEXTBELEG { get; set; }
        /// <summary>
        /// Not a List, so the reflection-based import never adds it to the database.
        /// </summary>
        public ExportInformation ExportInformation { get; set; }
    }

    public class ExportInformation
    {
        public Guid? ExportUser { get; set; }
        public string ExportUserName { get; set; }
        public string ExportUserFullName { get; set; }
        public string ExportDatabase { get; set; }
        public string ExportDatabaseServer { get; set; }
        public DateTime ExportTime { get; set; }
        public int ExportVersion { get; set; }
        public ExportInformation()
        {
            // Defaults to 1 for new instances; a deserialized value replaces it through the
            // setter.
            ExportVersion = 1;
        }
    }
}
