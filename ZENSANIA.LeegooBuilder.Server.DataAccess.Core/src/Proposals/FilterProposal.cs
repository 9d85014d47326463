// ReSharper disable CheckNamespace

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
// ReSharper restore CheckNamespace
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterBase;

    using global::System;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Wird verwendet um nach Angeboten in der Datenbank zu suchen.
    /// </summary>
    [DataContract]
    [IsScriptRelevant]
    public class FilterProposal : FilterProjectAndProposalBase
    {
        /// <summary>
        /// ID des Angebotes - die Suche erfolgt mittels LIKE, d.h. man kann auch mit Platzhaltern wie * oder % arbeiten, ansonsten wird die eingegeben ID automatisch mit % am Anfang und am Ende erweitert.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BELEGID", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string ProposalID { get => _proposalID; set { _proposalID = value; RaisePropertyChanged(nameof(ProposalID)); } }

        /// <summary>
        /// Titel des Angebotes - die Suche erfolgt mittels LIKE, d.h. man kann auch mit Platzhaltern wie * oder % arbeiten, ansonsten wird die eingegeben ID automatisch mit % am Anfang und am Ende erweitert.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "NOTIZ", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string Title { get => _title; set { _title = value; RaisePropertyChanged(nameof(Title)); } }

        /// <summary>
        /// Variantenkürzel - die Suche erfolgt mittels LIKE, d.h. man kann auch mit Platzhaltern wie * oder % arbeiten, ansonsten wird die eingegeben ID automatisch mit % am Anfang und am Ende erweitert.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "VARICODE", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string VariantCode { get => _variantCode; set { _variantCode = value; RaisePropertyChanged(nameof(VariantCode)); } }

        /// <summary>
        /// Internal key of the status of the proposal
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "STATUSLK", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? StatusLK { get => _statusLK; set { _statusLK = value; RaisePropertyChanged(nameof(StatusLK)); } }

        /// <summary>
        /// Belegart des Angebotes als int
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BELEGART", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? ProposalType { get => _proposalType; set { _proposalType = value; RaisePropertyChanged(nameof(ProposalType)); } }

        /// <summary>
        /// Die Material Nr. bzw. Elementnummer des Artikels, nach dem gefiltert werden sollte - gefiltert wird bei Angeboten dann nach solchen, die mind. 1x dieses Element verwendet haben bzw. die das Element alternativ in Konfigurationen verwendet haben (sowohl bei den benutzten als auch bei den unbenutzt gelassenen Tlastorkomponenten!).
        /// </summary>
        [DataMember]
        public string ElementID { get => _elementID; set { _elementID = value; RaisePropertyChanged(nameof(ElementID)); } }

        /// <summary>
        /// Die Bezeichnung der Artikels, nach dem gefiltert werden sollte - gefiltert wird bei Angeboten dann nach solchen, die mind. 1x einen Artikel mit dieser Bezeichnung verwendet haben bzw. die einen Artikel mit dieser Bezeichnung alternativ in Konfigurationen verwendet haben (sowohl bei den benutzten als auch bei den unbenutzt gelassenen Tlastorkomponenten!).
        /// </summary>
        [DataMember]
        public string ComponentDescription { get => _componentDescription; set { _componentDescription = value; RaisePropertyChanged(nameof(ComponentDescription)); } }

        /// <summary>
        /// Die Sprache, in der der gesuchte Artikel bezeichnet sein sollte.
        /// </summary>
        [DataMember]
        public string DescriptionLanguage { get => _descriptionLanguage; set { _descriptionLanguage = value; RaisePropertyChanged(nameof(DescriptionLanguage)); } }

        /// <summary>
        /// Ist das gesuchte Element ein Freiartikel?
        /// </summary>
        [DataMember]
        public bool IsFreeItem { get => _isFreeItem; set { _isFreeItem = value; RaisePropertyChanged(nameof(IsFreeItem)); } }

        /// <summary>
        /// Nach der Bundnr. des Artikels, nach dem gefiltert werden sollte - gefiltert wird bei Angeboten dann nach solchen, die mind. 1x einen Artikel mit dieser Bundnr. verwendet haben bzw. die einen Artikel mit dieser Bundnr. alternativ in Konfigurationen verwendet haben (sowohl bei den benutzten als auch bei den unbenutzt gelassenen Tlastorkomponenten!).
        /// </summary>
        [DataMember]
        public string CatalogueID { get => _catalogueID; set { _catalogueID = value; RaisePropertyChanged(nameof(CatalogueID)); } }

        /// <summary>
        /// Gibt an, ob ein Filter nach einzelnen Komponenten angegeben wurde. Dies ist wichtig, da dann die Komponenten überprüft werden müssen.
        /// </summary>
        public bool HasComponentFilter { get { return !string.IsNullOrEmpty(ComponentDescription) || !string.IsNullOrEmpty(ElementID) || !string.IsNullOrEmpty(CatalogueID) || IsFreeItem; } }

        /// <summary>
        /// Filter um nach Artikelkomponenten (ElementIDs, Elementbezeichnungen auch als Freiartikel, Katalognummern) zu filtern.
        /// </summary>
        [CustomFilterQueryClause(Order = 1, UseNullValue = true, MethodGetWhere = "GetComponentProposalFilterClause", LogicalOperator = LogicalOperatorType.And)]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public object ComponentCustomFilter { get; set; }

        // ReSharper disable once CommentTypo
        /// <summary>
        /// Der SQL WHERE-Clause für die GRID KONFIG_BELEG_ATTR - Tabelle um nach Attributen zu filtern.
        /// </summary>
        [DataMember]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public string AttributesWhere { get; set; }

        // ReSharper disable once CommentTypo
        /// <summary>
        /// Der SQL WHERE-String für die GRID KONFIG_BELEG_ATTR - Tabelle um nach Attributen zu filtern. Dies ist nach Quell-Typ getrennt.
        /// </summary>
        [DataMember]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public AttributesFilterStringObject AttributesFilterString { get; set; }

        /// <summary>
        /// Die UserID, für die nach FavoritBelege gesucht werden soll.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetFavoriteWhereClause", LogicalOperator = LogicalOperatorType.And)]
        // ReSharper disable once UnusedAutoPropertyAccessor.Global
        public Guid? FavoriteUserID { get; set; }

        /// <summary>
        /// Die interne ID vom Projekt in der Tabelle Konfig_Projekt (nicht die ProjektID!).
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "KONFIG_PROJEKT_ID", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? InternalProjectID { get; set; }

        /// <summary>
        /// Nach der ID des 1. Verantortlichen des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BEARBEITER", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? Owner1ID { get; set; }

        /// <summary>
        /// Nach der ID des 2. Verantortlichen des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BEARBEITER2", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? Owner2ID { get; set; }

        /// <summary>
        /// Nach der ID des 3. Verantortlichen des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BEARBEITER3", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public Guid? Owner3ID { get; set; }

        /// <summary>
        /// Nach dem Angebotstatus StatusFixed des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "STATUSFIXED", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? StatusFixed { get; set; }

        /// <summary>
        /// Nach dem Technik-freigegeben-Status IsTechnicalReleased des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "TECHNIKFREIGABE", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? IsTechnicalReleased { get; set; }

        /// <summary>
        /// Nach dem Concurrent-Engineering-Kennzeichen HasConcurrentEngineering des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "CONCURRENT", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? HasConcurrentEngineering { get; set; }

        /// <summary>
        /// ReleaseDateFrom + ReleaseDateUntil ergeben den Zeitbereich, an dem das Belegdatum im DB-Beleg liegen soll.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "FREIGDATUM", DbTable = "", EqualityOperator = EqualityOperatorType.GreaterOrEqual, LogicalOperator = LogicalOperatorType.And)]
        public DateTime? ReleaseDateFrom { get; set; }

        /// <summary>
        /// ReleaseDateFrom + ReleaseDateUntil ergeben den Zeitbereich, an dem das Belegdatum im DB-Beleg liegen soll.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "FREIGDATUM", DbTable = "", EqualityOperator = EqualityOperatorType.LessOrEqual, LogicalOperator = LogicalOperatorType.And)]
        public DateTime? ReleaseDateUntil { get; set; }

        /// <summary>
        /// Nach dem BA-Status des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "STATUSBA", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? StatusBA { get; set; }

        /// <summary>
        /// Nach dem GK-Status des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "STATUSGK", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? StatusGK { get; set; }

        /// <summary>
        /// ReferenceDateFrom + ReferenceDateUntil ergeben den Zeitbereich, an dem das Referenzdatum im DB-Beleg liegen soll.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "REFDATUM", DbTable = "", EqualityOperator = EqualityOperatorType.GreaterOrEqual, LogicalOperator = LogicalOperatorType.And)]
        public DateTime? ReferenceDateFrom { get; set; }

        /// <summary>
        /// ReferenceDateFrom + ReferenceDateUntil ergeben den Zeitbereich, an dem das Referenzdatum im DB-Beleg liegen soll.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "REFDATUM", DbTable = "", EqualityOperator = EqualityOperatorType.LessOrEqual, LogicalOperator = LogicalOperatorType.And)]
        public DateTime? ReferenceDateUntil { get; set; }

        /// <summary>
        /// Produktcode des Beleges
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "PRODCODE", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string ProductCode { get; set; }

        /// <summary>
        /// Inco-Terms des Beleges als Integer.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "INCOTERMS", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public int? IncoTerms { get; set; }

        /// <summary>
        /// Währungscode in der die Werttabelle ("Basiswährung") gepflegt ist
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "CURBASIS", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public string BasicCurrency { get; set; }

        /// <summary>
        /// Währungscode der Zielwährung in der diese Preise angezeigt werden (durch Faktor 1/Kurs 2 dividiert)
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "CURZIEL", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.And)]
        public string TargetCurrency { get; set; }

        /// <summary>
        /// Herkunfts-Belegnummer des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BELEGIDURS", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string ProposalIDOrigin { get; set; }

        /// <summary>
        /// Kommissionsnummer des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "COMMISNO", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string CommissionNumber { get; set; }

        /// <summary>
        /// Auftragsnummer des Belegs.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "ORDERNO", DbTable = "", EqualityOperator = EqualityOperatorType.Like, LogicalOperator = LogicalOperatorType.And)]
        public string OrderNumber { get; set; }

        /// <summary>
        /// Firmenname vom Kunden.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetCompany3NameWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string Company3Name { get; set; }

        /// <summary>
        /// Firmenname vom Lieferandressat.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetCompany4NameWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string Company4Name { get; set; }

        /// <summary>
        /// Matchcode vom Kunden.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetCompany3MatchCodeWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string Company3MatchCode { get; set; }

        /// <summary>
        /// Matchcode vom Lieferandressat.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetCompany4MatchCodeWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string Company4MatchCode { get; set; }

        /// <summary>
        /// Gibt true zurück, wenn das Angebot das aktuellste Vorkommen der Angebotsnummer ist.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetIsMaximumVersionOfProposalWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public bool IsMaximumVersionOfProposal { get; set; }

        /// <summary>
        /// Nummer des Projekts
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetProjectIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string ProjectID { get; set; }

        /// <summary>
        /// Bezeichnung des Projekts
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetProjectDescriptionWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string ProjectDescription { get; set; }

        /// <summary>
        /// Kürzel / Code des Projekts
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetProjectCodeWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string ProjectCode { get; set; }

        /// <summary>
        /// Projekttyp des Projekts
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetProjectTypeWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public int? ProjectType { get; set; }

        /// <summary>
        /// Personalnummer des 1. Unterschreibers
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPersonSignature1PERSONIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string PersonSignature1PERSONID { get; set; }

        /// <summary>
        /// Personalnummer des 2. Unterschreibers
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPersonSignature2PERSONIDWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string PersonSignature2PERSONID { get; set; }

        /// <summary>
        /// Name des 1. Unterschreibers
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPersonSignature1NameWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string PersonSignature1Name { get; set; }

        /// <summary>
        /// Name des 2. Unterschreibers
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(UseNullValue = true, MethodGetWhere = "GetPersonSignature2NameWhereClause", LogicalOperator = LogicalOperatorType.And)]
        public string PersonSignature2Name { get; set; }

        /// <summary>
        /// Der Text, mit dem in der Angebotsbezeichnung gesucht werden soll. Hier sind die entsprechenden Wildcards für SQL zu verwenden z.B. *mein text*.
        /// </summary>
        [DataMember]
        public string TextSearchTerm { get => _textSearchTerm; set { if (_textSearchTerm == value) { return; } _textSearchTerm = value; RaisePropertyChanged(nameof(TextSearchTerm)); } }

        /// <summary>
        /// Der Sprachcode in den gesucht werden soll (nur bei bestimmten TextSearchType).
        /// </summary>
        [DataMember]
        public string TextSearchLanguage { get => _textSearchLanguage; set { if (_textSearchLanguage == value) { return; } _textSearchLanguage = value; RaisePropertyChanged(nameof(TextSearchLanguage)); } }

        /// <summary>
        /// Gibt den Bereich für die Suche nach einem Text an.
        /// 
        /// 0 - Angebotsbezeichnung (BELEG.NOTIZ)
        /// 1 - Komponenten- bzw. Elementbezeichnungen (KONFIG_BASE.OBJTEXT, STAMM_DICTIONARY.OBJTEXT) - einzelne Artikel
        /// 2 - Artikel Katalog Bezeichnungen (BG_TEXTE.TEXT1 - BG_TEXTE.TEXT4) - Artikelbezeichnungen
        /// 3 - Ausführungs- / Optionscodes (KONFI_GOPT.MATTEXT) - Ausführungscodes
        /// 4 - Projektbezeichnungen (KONFIG_PROJEKT.PRJBEZ)
        /// 5 - Ausgefüllte Freitext-/Mehrzeiliger Freitext- /Combobox-/TextKatalog-Attribute (KONFIG_BASE_ATTRVAL.FREETEXTVALUE, KONFIG_BASE_ATTRVAL.MULTILINEFREETEXTVALUE, CCACHE_ROWATTRIB.VALUE, KONFIG_BASE_ATTRVAL.KATTEXTID)(Texte sind neu enthalten ab 09.09.2020)
        /// </summary>
        [DataMember]
        public int TextSearchType { get => _textSearchType; set { if (_textSearchType == value) { return; } _textSearchType = value; RaisePropertyChanged(nameof(TextSearchType)); } }

        /// <summary>
        /// Gibt an, ob im Gitterbereich TextSearchType nur nach Tlastorkomponenten gesucht werden soll die gewählt wurden. Dies trifft nur bei TextSearchType==1 zu.
        /// </summary>
        [DataMember]
        public bool TextSearchOnlyFree { get => _textSearchOnlyFree; set { if (_textSearchOnlyFree == value) { return; } _textSearchOnlyFree = value; RaisePropertyChanged(nameof(TextSearchOnlyFree)); } }

        /// <summary>
        /// Gibt an ob der Text für die Textsuche (TextSearchTerm) in der DB gesucht werden soll. Achtung: Bei CaseSensitiv ist die Performance der Abfrage rapide schlechter!
        /// </summary>
        [DataMember]
        public bool CaseSensitive { get => _caseSensitive; set { if (_caseSensitive == value) { return; } _caseSensitive = value; RaisePropertyChanged(nameof(CaseSensitive)); } }

        /// <summary>
        /// Liste aller Konfigurationsnummer als string (Guids), welche gezielt gesucht werden sollen.
        /// </summary>
        public global::System.Collections.Generic.List<string> DirectSelectProposals { get; set; }

        /// <summary>
        /// Only these fields back setters that raise change notifications; the auto-properties
        /// below raise none when assigned.
        /// </summary>
        private string _proposalID;
        private string _title;
        private string _variantCode;
        private Guid? _statusLK;
        private int? _proposalType;
        private string _elementID;
        private string _componentDescription;
        private string _descriptionLanguage;
        private bool _isFreeItem;
        private string _catalogueID;
        private string _textSearchTerm;
        private string _textSearchLanguage;
        private int _textSearchType;
        private bool _textSearchOnlyFree;
        private bool _caseSensitive;

        /// <summary>
        /// Gibt den Filterausdruck für den Bereich Komponentenfilter an.
        /// </summary>
        public CustomWhereClause GetComponentProposalFilterClause()
        {
            // Stays null when no component criterion is set, so the caller gets no clause and the
            // component filter adds no condition.
            CustomWhereClause _retval = null;

            // HasComponentFilter is true when any of ElementID, ComponentDescription or
            // CatalogueID is non-empty, or IsFreeItem is set.
            if (HasComponentFilter)
            {
                // Initialisieren
                string[] paramNames = new string[] { };
                // Names and values grow together through Array.Resize, so index i in paramNames
                // always matches index i in paramValues.
                object[] paramValues = new object[] { };

                string finalWhere;

                // Each fragment stays empty when its criterion is missing, so the format below
                // concatenates only the parts that are present.
                string stammTableWhere = "";
                string dictionaryWhere = "";
                string catalogueWhere = "";

                // Element numbers match case-insensitively as a substring: ElementID "4711" binds
                // "%4711%".
                if (!string.IsNullOrEmpty(ElementID))
                {
                    stammTableWhere = "upper(MATNR) like upper(@MATNR)";

                    // MATNR
                    Array.Resize(ref paramNames, paramNames.Length + 1);
                    paramNames[paramNames.Length - 1] = "MATNR";

                    Array.Resize(ref paramValues, paramValues.Length + 1);
                    // The value is always wrapped in %, so wildcards typed by the user are kept
                    // inside the pattern and not replaced.
                    paramValues[paramValues.Length - 1] = "%" + ElementID + "%";
                }

                // FREEITEM is placed first and joined with " and " only when a MATNR condition
                // already exists, giving "FREEITEM = @FREEITEM and upper(MATNR) like
                // upper(@MATNR)".
                if (IsFreeItem)
                {
                    stammTableWhere = "FREEITEM = @FREEITEM" + (!string.IsNullOrEmpty(stammTableWhere) ? " and " : "") + stammTableWhere;

                    // FREEITEM
                    Array.Resize(ref paramNames, paramNames.Length + 1);
                    paramNames[paramNames.Length - 1] = "FREEITEM";

                    Array.Resize(ref paramValues, paramValues.Length + 1);
                    // The free-item flag is compared against the integer 1, not a boolean.
                    paramValues[paramValues.Length - 1] = 1;
                }

                // Both STAMM_BASE conditions are wrapped in a single subquery, so a component must
                // satisfy both of them in the same master row.
                if (!string.IsNullOrEmpty(stammTableWhere))
                {
                    stammTableWhere = string.Format("STAMM_BASE_ID in (select STAMM_BASE_ID FROM STAMM_BASE where {0})", stammTableWhere);
                }

                // The description matches either the master dictionary or the configuration
                // dictionary, restricted to DescriptionLanguage. A null DescriptionLanguage is
                // still bound as the SPRACHE value.
                if (!string.IsNullOrEmpty(ComponentDescription))
                {
                    // SPRACHE
                    // OBJTEXT
                    Array.Resize(ref paramNames, paramNames.Length + 2);
                    // SPRACHE and OBJTEXT are each bound once and used in both subqueries.
                    paramNames[paramNames.Length - 2] = "SPRACHE";
                    paramNames[paramNames.Length - 1] = "OBJTEXT";

                    Array.Resize(ref paramValues, paramValues.Length + 2);
                    paramValues[paramValues.Length - 2] = DescriptionLanguage;
                    paramValues[paramValues.Length - 1] = "%" + ComponentDescription + "%";

                    // The leading " and " depends only on the STAMM condition, because the
                    // catalogue fragment is placed before both and carries its own trailing " and
                    // ".
                    dictionaryWhere = (!string.IsNullOrEmpty(stammTableWhere) ? " and " : "") +
                                      @"(STAMM_BASE_ID in (select STAMM_BASE_ID from STAMM_DICTIONARY where SPRACHE = @SPRACHE and upper(OBJTEXT) like upper(@OBJTEXT)) or
                                         KONFIG_BASE_ID in (select KONFIG_BASE_ID from KONFIG_DICTIONARY where SPRACHE = @SPRACHE and upper(OBJTEXT) like upper(@OBJTEXT)))";
                }

                if (!string.IsNullOrEmpty(CatalogueID))
                {
                    // BGRNR comes first in the final WHERE, so its " and " is appended after it
                    // whenever anything follows. With only CatalogueID set, the fragment has no
                    // trailing connector.
                    catalogueWhere = "upper(BGRNR) like upper(@BGRNR)" + (!string.IsNullOrEmpty(stammTableWhere) || !string.IsNullOrEmpty(dictionaryWhere) ? " and " : "");

                    // BGRNR
                    Array.Resize(ref paramNames, paramNames.Length + 1);
                    paramNames[paramNames.Length - 1] = "BGRNR";

                    Array.Resize(ref paramValues, paramValues.Length + 1);
                    paramValues[paramValues.Length - 1] = "%" + CatalogueID + "%";
                }

                // The order {0}{1}{2} is catalogue, then STAMM, then dictionary. This matches the
                // connector placement above, so reordering the arguments produces invalid SQL.
                finalWhere = string.Format("(KONFIG_BELEG_ID in (select distinct KONFIG_BELEG_ID from KONFIG_BASE WHERE {0}{1}{2}))", catalogueWhere, stammTableWhere, dictionaryWhere);

                _retval = new CustomWhereClause { WhereClause = finalWhere, ParamsName = paramNames, ParamsValue = paramValues };
            }

            return _retval;
        }

        /// <summary>
        /// Gibt den Filterausdruck für die UserID im Commands zurück.
        /// </summary>
        public CustomWhereClause GetFavoriteWhereClause()
        {
            // No favourite user means no clause, and the favourite table is not joined.
            if (FavoriteUserID == null)
            {
                return null;
            }

            var _retval = new CustomWhereClause();

            // The parameter symbol comes from DataProvider, so the prefix matches the database in
            // use rather than a hard-coded "@". The component clause above is an exception and
            // uses "@" literally.
            _retval.WhereClause = "(KONFIG_BELEG_ID in (select KONFIG_BELEG_ID from KONFIG_FAVORITEBELEG where SYS_BENUTZER_ID = " + DataProvider.SqlParameterSymbol + "USERID))";

            _retval.ParamsName = new string[] { "USERID" };

            _retval.ParamsValue = new object[] { FavoriteUserID };

            return _retval;
        }

        /// <summary>
        /// Gibt die Where-Clause für IsMaximumVersionOfProposal zurück.
        /// </summary>
        public CustomWhereClause GetIsMaximumVersionOfProposalWhereClause()
        {
            CustomWhereClause _retval = null;

            // When the flag is false, no clause is returned, so every version is listed.
            if (IsMaximumVersionOfProposal)
            {
                // Proposals are grouped by BELHN, and only the row whose BELGID is the largest in
                // its group is kept. BELGID ordering follows column comparison, so for string IDs
                // it is lexical.
                string finalWhere = "(BELEGID in (select max(BELEGID) from KONFIG_BELEG group by BELHN))";

                _retval = new CustomWhereClause { WhereClause = finalWhere, ParamsName = new string[] { }, ParamsValue = new object[] { } };
            }

            return _retval;
        }

        /// <summary>
        /// Gibt die Where-Clause for einen FilterPropertyKeyValue bzw. FilterProjectPropertyClause zurück.
        /// </summary>
        /// <param name="fieldName">Name im Feldnamen im Filter</param>
        /// <param name="fieldValue">Wert des Feldnamen im Filter.</param>
        /// <param name="index">Index im Filter für das Feld.</param>
        protected override CustomWhereClause GetCustomDefinitionSingleWhereClause(string fieldName, object fieldValue, int index)
        {
            // A missing field name or a null value yields no clause. An empty string is filtered
            // separately below because it is not null.
            if (string.IsNullOrEmpty(fieldName) || fieldValue == null)
            {
                return null;
            }

            string valueAsString = fieldValue as string;
            if (valueAsString != null && string.IsNullOrEmpty(valueAsString))
            {
                return null;
            }

            // The index keeps parameter names unique when several custom definitions are combined,
            // for example PROPERTYNAME0/VALUE0 and PROPERTYNAME1/VALUE1.
            string nameForPropertyName = string.Format("PROPERTYNAME{0}", index);
            string nameForValue = string.Format("VALUE{0}", index);

            var retval = new CustomWhereClause();
            retval.WhereClause = this.BuildCustomDefinitionSubQueryWhereClause(nameForPropertyName, nameForValue);

            retval.ParamsName = new string[] { nameForPropertyName, nameForValue };

            // The property name is matched exactly. The value is always a substring LIKE, so
            // non-string values are formatted to text first: 5 becomes "%5%".
            retval.ParamsValue = new object[] { fieldName, string.Format("%{0}%", fieldValue) };

            return retval;
        }

        /// <summary>
        /// Gibt die in der Unter-Where-Clause zu verwendenden Tabellen-Feld Namen zurück.
        /// </summary>
        /// <param name="customPropertyNameParameter">Name des Parameteres für den Eigenschaftsnamen verwendet wird.</param>
        /// <param name="customValueParameter">Name des Parameteres für den Eigenschaftswert verwendet wird.</param>
        protected override string BuildCustomDefinitionSubQueryWhereClause(string customPropertyNameParameter, string customValueParameter)
        {
            // The comparison is an equi-join between value and definition. The property name is
            // compared with = and the custom value with LIKE, and there is no upper(), so case
            // sensitivity depends on the database.
            return "(KONFIG_BELEG_ID in (select val.KONFIG_BELEG_ID from KONFIG_BELEG_CUSTOMVALUE val, KONFIG_BELEG_CUSTOMDEFINITION def " +
                   "where val.KONFIG_BELEG_CUSTOMDEFINITION_ID = def.KONFIG_BELEG_CUSTOMDEFINITION_ID and def.PROPERTYNAME = " + DataProvider.SqlParameterSymbol + customPropertyNameParameter +
                   " and val.CUSTOM_VALUE like " + DataProvider.SqlParameterSymbol + customValueParameter + "))";
        }

        /// <summary>
        /// Gibt die Where-Klausel für eine Firma zurück.
        /// </summary>
        public CustomWhereClause GetCompany3NameWhereClause()
        {
            // Company number 3 is the customer and 4 is the delivery addressee, as the property
            // comments state. Both use NAME1 and MATCHCODE with LIKE.
            return this.BuildCompanyFieldWhereClause(3, "NAME1", this.Company3Name, EqualityOperatorType.Like);
        }

        /// <summary>
        /// Gibt die Where-Klausel für eine Firma zurück.
        /// </summary>
        public CustomWhereClause GetCompany4NameWhereClause()
        {
            return this.BuildCompanyFieldWhereClause(4, "NAME1", this.Company4Name, EqualityOperatorType.Like);
        }

        /// <summary>
        /// Gibt die Where-Klausel für eine Firma zurück.
        /// </summary>
        public CustomWhereClause GetCompany3MatchCodeWhereClause()
        {
            return this.BuildCompanyFieldWhereClause(3, "MATCHCODE", this.Company3MatchCode, EqualityOperatorType.Like);
        }

        /// <summary>
        /// Gibt die Where-Klausel für eine Firma zurück.
        /// </summary>
        public CustomWhereClause GetCompany4MatchCodeWhereClause()
        {
            return this.BuildCompanyFieldWhereClause(4, "MATCHCODE", this.Company4MatchCode, EqualityOperatorType.Like);
        }

        /// <summary>
        /// Gibt die Where-Klausel für ein projekt zurück. 
        /// (projectFieldName, projectFieldValue] .
        /// </summary>
        /// <param name="projectFieldName">Name des Feldes.</param>
        /// <param name="projectFieldValue">Wert des Feldes.</param>
        /// <param name="operatorType">Operator des Feldes.</param>
        public CustomWhereClause BuildProjectWhereClause(string projectFieldName, object projectFieldValue, EqualityOperatorType operatorType = EqualityOperatorType.Like)
        {
            // projectFieldName is concatenated into the SQL and also used as the parameter name,
            // so it must be a plain column name. All callers here pass constants.
            if (string.IsNullOrEmpty(projectFieldName))
            {
                return null;
            }

            // A null value means the criterion is unset. An empty string is not rejected here and
            // becomes "%%", which matches every non-null project value.
            if (projectFieldValue == null)
            {
                return null;
            }

            string operatorText = "=";
            if (operatorType == EqualityOperatorType.Like)
            {
                operatorText = "LIKE";
                // For LIKE, the value is converted to a string pattern: "Alpha" becomes "%Alpha%".
                // For Equal, the original object type is bound unchanged, as the int for PRJTYP.
                projectFieldValue = string.Format("%{0}%", projectFieldValue);
            }

            // Initialisieren
            string[] paramNames = new string[] { projectFieldName };

            object[] paramValues = new object[] { projectFieldValue };

            // Wir verwenden die Projekt-ID, da nach dem ProjektID Gesucht wird und die Performance dann besser ist.
            string finalWhere = "(KONFIG_PROJEKT_ID in (select KONFIG_PROJEKT_ID from KONFIG_PROJEKT where " + projectFieldName + " " + operatorText + " " + DataProvider.SqlParameterSymbol + projectFieldName + "))";

            var _retval = new CustomWhereClause { WhereClause = finalWhere, ParamsName = paramNames, ParamsValue = paramValues };

            return _retval;
        }

        /// <summary>
        /// Gibt die Where-Klausel für die ProjectID zurück.
        /// </summary>
        public CustomWhereClause GetProjectIDWhereClause()
        {
            return this.BuildProjectWhereClause("PRJNUM", this.ProjectID);
        }

        /// <summary>
        /// Gibt die Where-Klausel für Projekt-Bezeichnung zurück.
        /// </summary>
        public CustomWhereClause GetProjectDescriptionWhereClause()
        {
            return this.BuildProjectWhereClause("PRJBEZ", this.ProjectDescription);
        }

        /// <summary>
        /// Gibt die Where-Klausel für Projekt-Code zurück.
        /// </summary>
        public CustomWhereClause GetProjectCodeWhereClause()
        {
            return this.BuildProjectWhereClause("PRJCODE", this.ProjectCode);
        }

        /// <summary>
        /// Gibt die Where-Klausel für Projekttyp zurück.
        /// </summary>
        public CustomWhereClause GetProjectTypeWhereClause()
        {
            // The project type is numeric, so it uses equality instead of a LIKE pattern.
            return this.BuildProjectWhereClause("PRJTYP", this.ProjectType, EqualityOperatorType.Equal);
        }

        /// <summary>
        /// Gibt die Where-Klausel für eine PersonSignature zurück.
        /// </summary>
        /// <param name="signatureNumber">Nummer der Unterschrift</param>
        /// <param name="personFieldName">Name des Feldes.</param>
        /// <param name="personFieldValue">Wert des Feldes.</param>
        /// <param name="operatorType">Operator des Feldes.</param>
        public CustomWhereClause BuildPersonSignatureWhereClause(int signatureNumber, string personFieldName, object personFieldValue, EqualityOperatorType operatorType = EqualityOperatorType.Like)
        {
            if (string.IsNullOrEmpty(personFieldName))
            {
                return null;
            }

            if (personFieldValue == null)
            {
                return null;
            }

            string operatorText = "=";
            if (operatorType == EqualityOperatorType.Like)
            {
                operatorText = "LIKE";
                personFieldValue = string.Format("%{0}%", personFieldValue);
            }

            // Every signature number other than 2 maps to the first signer column, so only 1 and 2
            // are meaningful.
            string personSignatureName = signatureNumber == 2 ? "STAMM_KONTAKT_ID11" : "STAMM_KONTAKT_ID10";

            // Initialisieren
            string paramName = string.Format("{0}{1}", personFieldName, signatureNumber);
            string[] paramNames = new string[] { paramName };

            object[] paramValues = new object[] { personFieldValue };

            string finalWhere = "(" + personSignatureName + " in (select STAMM_KONTAKT_ID from STAMM_KONTAKT where " + personFieldName + " " + operatorText + " " + DataProvider.SqlParameterSymbol + paramName + "))";

            var _retval = new CustomWhereClause { WhereClause = finalWhere, ParamsName = paramNames, ParamsValue = paramValues };

            return _retval;
        }

        /// <summary>
        /// Gibt die Where-Klausel für PersonSignature1PERSONID zurück.
        /// </summary>
        public CustomWhereClause GetPersonSignature1PERSONIDWhereClause()
        {
            return this.BuildPersonSignatureWhereClause(1, "PERSONID", this.PersonSignature1PERSONID);
        }

        /// <summary>
        /// Gibt die Where-Klausel für PersonSignature2PERSONID zurück.
        /// </summary>
        public CustomWhereClause GetPersonSignature2PERSONIDWhereClause()
        {
            return this.BuildPersonSignatureWhereClause(2, "PERSONID", this.PersonSignature2PERSONID);
        }

        /// <summary>
        /// Gibt die Where-Klausel für PersonSignature1Name zurück.
        /// </summary>
        public CustomWhereClause GetPersonSignature1NameWhereClause()
        {
            return this.BuildPersonSignatureWhereClause(1, "NAME", this.PersonSignature1Name);
        }

        /// <summary>
        /// Gibt die Where-Klausel für PersonSignature2Name zurück.
        /// </summary>
        public CustomWhereClause GetPersonSignature2NameWhereClause()
        {
            return this.BuildPersonSignatureWhereClause(2, "NAME", this.PersonSignature2Name);
        }

        /// <summary>
        /// Übernimmt die Filterwerte aus einem anderen Angebotsfilter.
        /// </summary>
        public override void Assign(FilterQuery source)
        {
            base.Assign(source);

            // The cast assumes source is a FilterProposal. Any other FilterQuery makes p null, and
            // the next line throws.
            var p = source as FilterProposal;
            // Only the component, favourite and attribute criteria are copied here; the other
            // proposal-specific properties are left as they are unless base.Assign copies them.
            this.ComponentDescription = p.ComponentDescription;
            this.DescriptionLanguage = p.DescriptionLanguage;
            this.IsFreeItem = p.IsFreeItem;
            this.ElementID = p.ElementID;
            this.CatalogueID = p.CatalogueID;
            this.FavoriteUserID = p.FavoriteUserID;
            // When the source has no attribute filter, the current value is kept instead of being
            // cleared. A present one is cloned, so the two filters do not share the list.
            if (p.AttributesFilterString != null)
            {
                this.AttributesFilterString = p.AttributesFilterString?.Clone() as AttributesFilterStringObject;
            }

            this.AttributesWhere = p.AttributesWhere;
        }

        /// <summary>
        /// Identifies if a property name is for a currency.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>True, if the name indicates a currency, otherwise false.</returns>
        protected override bool IsCurrencyProperty(string propertyName)
        {
            // The names must match the property names exactly. Renaming BasicCurrency or
            // TargetCurrency silently drops them from the currency handling.
            return propertyName == "BasicCurrency" || propertyName == "TargetCurrency";
        }
    }
}
