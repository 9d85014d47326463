/*
 * Plain data classes carry the requests and results of the template service between client and
 * server. LoadTemplatesArgs and LoadTemplateSetsArgs add nothing to TemplateLoadingArgs, so both
 * loads take the same language, document type and proposal filter and differ only by type;
 * TemplateLoadingResult holds both lists. Document content moves as byte arrays, and SaveFormat
 * names the format of a returned document.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    // Parameter and result classes of the template service (ITemplateService).

    public class TemplateLoadingArgs
    {
        public string Language { get; set; }

        public int? DocumentType { get; set; }

        /// <summary>
        /// When set, only templates whose display condition holds for ProposalID are returned.
        /// </summary>
        public bool OnlyVisibleTemplates { get; set; }

        /// <summary>
        /// Not nullable: when unset it is Guid.Empty, so set it whenever OnlyVisibleTemplates is
        /// on.
        /// </summary>
        public Guid ProposalID { get; set; }
    }

    public class LoadTemplatesArgs : TemplateLoadingArgs
    {
    }

    public class LoadTemplateSetsArgs : TemplateLoadingArgs
    {
    }

    public class TemplateLoadingResult
    {
        public List<Template> Templates { get; set; }

        public List<TemplateSet> TemplateSets { get; set; }
    }

    /// <summary>
    /// Has no members, so a call taking it learns nothing beyond the type itself.
    /// </summary>
    public class LoadSerialPrintsArgs
    {
    }

    public class LoadStyleTemplateArgs
    {
        public bool KeepDefaultContent { get; set; }
    }

    public class LoadThumbnailsArgs
    {
        public List<Guid> TemplateIDs { get; set; }

        public bool IncludeData { get; set; }
    }

    public class CloneTemplateArgs
    {
        public Guid ID { get; set; }

        public TemplateKind Kind { get; set; }

        public string Title { get; set; }

        public bool OverwriteExisting { get; set; }

        /// <summary>
        /// Content of the copy; null copies the content of the source.
        /// </summary>
        public byte[] Data { get; set; }
    }

    public class ExportTemplateArgs
    {
        public Guid ID { get; set; }

        public TemplateKind Kind { get; set; }
    }

    public class ExportedTemplate
    {
        public string Filename { get; set; }

        public SaveFormat SaveFormat { get; set; }

        /// <summary>
        /// Content of the exported template, in the format SaveFormat names.
        /// </summary>
        public byte[] Bytes { get; set; }
    }

    public class ImportTemplateArgs
    {
        public byte[] Bytes { get; set; }

        public TemplateKind Kind { get; set; }

        public ImportTemplateMode ImportMode { get; set; }

        /// <summary>
        /// Not nullable: Guid.Empty when the caller sets no target.
        /// </summary>
        public Guid TargetTemplateID { get; set; }
    }

    public class SaveTemplateArgs
    {
        public Template Template { get; set; }
    }

    public class SaveTemplateSetArgs
    {
        public TemplateSet TemplateSet { get; set; }
    }

    public class SaveSerialPrintArgs
    {
        public SerialPrint SerialPrint { get; set; }
    }

    public class AnalyzeDocumentArgs
    {
        public byte[] Data { get; set; }

        public string DocumentName { get; set; }
    }

    public class ApplyDocumentFixesArgs
    {
        public byte[] Data { get; set; }

        public List<string> IssueIds { get; set; }

        public SaveFormat Format { get; set; }
    }

    public class SetTemplateCategoryParameter
    {
        public List<Guid> TemplateIDs { get; set; }

        /// <summary>
        /// Nullable, so a request can carry no category for the listed templates.
        /// </summary>
        public Guid? CategoryID { get; set; }
    }
}
