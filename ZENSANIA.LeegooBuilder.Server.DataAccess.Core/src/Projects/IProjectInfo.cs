namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;

    /// <summary>
    /// The contract carries the project header fields plus a change event. It does not inherit
    /// INotifyPropertyChanged.
    /// </summary>
    public interface IProjectInfo
    {
        // Projektkopf
        // --------------------------------
        /// <summary>
        /// Branchenschlüssel
        /// </summary>
        int? BusinessField { get; set; }

        /// <summary>
        /// Projektersteller
        /// </summary>
        Guid? Creator { get; set; }

        /// <summary>
        /// MBK-Kundenname
        /// </summary>
        string CustomerName { get; set; }

        /// <summary>
        /// Bezeichnung
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Länderschlüssel
        /// </summary>
        int? InstallationCountry { get; set; }

        /// <summary>
        /// Interner Projektschlüssel
        /// </summary>
        Guid InternalProjectID { get; set; }

        /// <summary>
        /// This has a getter only, unlike InternalProjectID, so implementers decide how its value
        /// is derived.
        /// </summary>
        Guid? InternalProjectIDNullable { get; }

        /// <summary>
        /// The nullable bool has three states. Null must be handled separately from false.
        /// </summary>
        bool? IsFavorite { get; set; }

        /// <summary>
        /// Notiz
        /// </summary>
        string Note { get; set; }

        /// <summary>
        /// Eigentümer
        /// </summary>
        Guid? OwnerID { get; set; }

        /// <summary>
        /// Parent-Projekt
        /// </summary>
        Guid? ParentID { get; set; }

        /// <summary>
        /// Kundenprojektnummer
        /// </summary>
        string ProjectCode { get; set; }

        /// <summary>
        /// Projektdatum
        /// </summary>
        DateTime? ProjectDate { get; set; }

        /// <summary>
        /// Projektschlüssel
        /// </summary>
        string ProjectID { get; set; }

        /// <summary>
        /// With the default comparer, Dictionary keys are compared ordinally and case-sensitively.
        /// Adding a key that is already present throws.
        /// </summary>
        Dictionary<string, string> ProjectPropertyAndValueList { get; set; }

        /// <summary>
        /// ProjectType
        /// </summary>
        int? ProjectType { get; set; }

        /// <summary>
        /// MBK-Kundennummer
        /// </summary>
        Guid? SupplierId { get; set; }

        /// <summary>
        /// MBK-Kundenname
        /// </summary>
        string SupplierName { get; set; }

        /// <summary>
        /// This has the same signature as INotifyPropertyChanged.PropertyChanged. Because that
        /// interface is not inherited here, code holding an IProjectInfo cannot treat it as
        /// INotifyPropertyChanged through this contract.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
    }
}
