/*
 * Lists the system settings the data-access layer can name, as one serializable enum in which each
 * member pairs a name with a fixed integer. The type carries [DataContract] and each member
 * carries [EnumMember] with no Value, so DataContractSerializer writes a member by its exact name,
 * while a cast to or from int uses its number. The values rise in declaration order but skip some
 * integers, so not every number from 0 to 207 is a member. The type is also marked
 * IsScriptRelevant.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using global::System;
    using global::System.Runtime.Serialization;

    /// <summary>
    /// Contains all currently available system settings
    /// </summary>
    [DataContract]
    [IsScriptRelevant]
    public enum SysSettingsParameter
    {
        /// <summary>
        /// Value 0 makes DefaultCurrency the default of the type, so a field or array element of
        /// SysSettingsParameter that is never assigned reads as DefaultCurrency, not as an empty or
        /// invalid value.
        /// </summary>
        [EnumMember]
        DefaultCurrency = 0,

        [EnumMember]
        DefaultLanguage = 1,

        [EnumMember]
        DefaultViewSchema = 2,

        [EnumMember]
        AutomaticConfiguring = 3,

        [EnumMember]
        GUIEditorSnapGridSize = 4,

        [EnumMember]
        IgnoreReleasedComponentsForRegeneration = 5,

        [EnumMember]
        CompanyShortName = 6,

        [EnumMember]
        ApplicationTitle = 7,

        [EnumMember]
        CustomConfigurationItemOrigins = 8,

        [EnumMember]
        FilterMaxRowNumber = 9,

        [EnumMember]
        DisableCachingOfConfiguratorVersions = 10,

        [EnumMember]
        OrderOfNavigationItems = 11,

        /// <summary>
        /// The value jumps from 11 to 13, so 12 is not a member. (SysSettingsParameter)12 still
        /// compiles, but Enum.IsDefined rejects it, and it has no EnumMember that
        /// DataContractSerializer could write.
        /// </summary>
        [EnumMember]
        TranslationManagerDirectory = 13,

        [EnumMember]
        ShowSecondAdressCheckBox = 14,

        /// <summary>
        /// If ShowSelectionButtons is set to true, all tabs are hidden and the product selection tab page is shown instead. 
        /// If there are any configuration steps previously saved in the system,
        /// they are sequentially displayed as highlighted configuration steps on top of the enabled configuration steps.
        /// </summary>
        [EnumMember]
        ProductSelection = 15,

        /// <summary>
        /// All configurable element definitions that are derived from this element definition, can be selected in the product selection tab page 
        /// on the left hand side. 
        /// </summary>
        [EnumMember]
        ProductSelectionEntryPointElementID = 16,

        /// <summary>
        /// The ProposalID of the section where all elements are stored that are to be displayed in the product selection.
        /// </summary>
        [EnumMember]
        ProductSelectionContainerProposalID = 17,

        [EnumMember]
        LocaleAttributes = 18,

        [EnumMember]
        ContinuousCalculation = 19,

        /// <summary>
        /// Value 20 is skipped between ContinuousCalculation (19) and TimeSchedule (21), so a
        /// member's number is not its position among the members; Enum.GetValues returns 21 right
        /// after 19.
        /// </summary>
        [EnumMember]
        TimeSchedule = 21,

        [EnumMember]
        DynamicDocumentSet = 22,

        [EnumMember]
        ConfigurationProtocol = 23,

        [EnumMember]
        LBUserAllowedForAllCompanyTypes = 24,

        /// <summary>
        /// Value 25 is also unassigned; the member after 24 is 26.
        /// </summary>
        [EnumMember]
        ShowProposalSignaturePerson = 26,

        [EnumMember]
        ShowProposalFirmaRole = 27,

        [EnumMember]
        ShowProposalFirmaNote = 28,

        [EnumMember]
        HiddenConfigurationEditorTabPages = 29,

        [EnumMember]
        ShowBusyIndicatorWhenLoadingConfigurationThreshold = 30,

        [EnumMember]
        WithAlternativeElements = 31,

        [EnumMember]
        UseScopeOfService = 32,

        [EnumMember]
        UseMultipleCallableFlags = 33,

        [EnumMember]
        SplashScreenImageFileName = 34,

        [EnumMember]
        CustomerLogoFileName = 35,

        [EnumMember]
        MaterialListForElements = 36,

        [EnumMember]
        MaterialListForComponents = 37,

        [EnumMember]
        AllLBUsersForContactPersonAndSignature = 38,

        [EnumMember]
        AdditionalPropertiesForRefreshWithMasterData = 39,

        [EnumMember]
        IgnoreLockForSameUserOnDifferentHost = 40,

        [EnumMember]
        DisableCheckForEmptyAttributeDescriptions = 41,

        [EnumMember]
        SupportCascadedPriceLists = 42,

        [EnumMember]
        ReferenceTextCanBeSpecialized = 43,

        [EnumMember]
        DescriptionCanBeSpecialized = 44,

        /// <summary>
        /// SmtpServerName to SmtpAnonnymousLogin take 45 to 50 in declaration order. Because
        /// EnumMember gives no Value, each one serializes as its member name, so renaming a member
        /// changes the serialized text even though its number stays the same.
        /// </summary>
        [EnumMember]
        SmtpServerName = 45,

        [EnumMember]
        SmtpServerPort = 46,

        [EnumMember]
        SmtpUseSll = 47,

        [EnumMember]
        SmtpUserName = 48,

        [EnumMember]
        SmtpPassword = 49,

        [EnumMember]
        SmtpAnonnymousLogin = 50,

        /// <summary>
        /// Values 51 through 60 have no member; the numbers jump from 50 to 61 here.
        /// </summary>
        [EnumMember]
        MailSendAddress = 61,

        [EnumMember]
        MailRecipients = 62,

        [EnumMember]
        AdjustmentTest = 63,

        [EnumMember]
        ShowRepeatedlyUsedRootElements = 64,

        /// <summary>
        /// ShowCustomerListByFirma3 and ShowCustomerListByFirma4 are independent values, 65 and 66;
        /// the enum states no relation between them and WithoutCompany3 or WithoutCompany4 (138 and
        /// 139).
        /// </summary>
        [EnumMember]
        ShowCustomerListByFirma3 = 65,

        [EnumMember]
        ShowCustomerListByFirma4 = 66,

        [EnumMember]
        ShowCustomerListInitiallyByCompanies = 67,

        [EnumMember]
        DefaultFontName = 68,

        [EnumMember]
        DefaultFontSize = 69,

        [EnumMember]
        DefaultLineSpacing = 70,

        [EnumMember]
        DefaultLines = 71,

        [EnumMember]
        DefaultNumbering = 72,

        [EnumMember]
        DefaultTextPositionNumbering = 73,

        [EnumMember]
        DefaultBullet = 74,

        [EnumMember]
        DefaultTextPositionBullet = 75,

        [EnumMember]
        DefaultTabulators = 76,

        [EnumMember]
        DefaultTextElementTypeWidth = 77,

        [EnumMember]
        DocumentMask = 78,

        [EnumMember]
        StandardFolder = 79,

        [EnumMember]
        MapDataProvider = 80,

        [EnumMember]
        MapDataProviderKey = 81,

        [EnumMember]
        RevisionChangeHistoryInLongtext = 82,

        /// <summary>
        /// The four revision colors take consecutive values 83 to 86, so the nth one is 82 plus n;
        /// for example, ThirdRevisionColor is 82 + 3 = 85.
        /// </summary>
        [EnumMember]
        FirstRevisionColor = 83,

        [EnumMember]
        SecondRevisionColor = 84,

        [EnumMember]
        ThirdRevisionColor = 85,

        [EnumMember]
        FoursRevisionColor = 86,

        [EnumMember]
        QuantityChangedColor = 87,

        [EnumMember]
        QuantityIsNullColor = 88,

        [EnumMember]
        NewComponentColor = 89,

        [EnumMember]
        TravelModeRevisionLevel = 90,

        [EnumMember]
        IsTravelModeActivated = 91,

        [EnumMember]
        DatabaseChangeTrackingRetention = 92,

        [EnumMember]
        DatabaseChangeTrackingAutoCleanup = 93,

        [EnumMember]
        TravelModeProposalCountWarningThreshold = 94,

        [EnumMember]
        CalcStammFilterCriteria = 95,

        [EnumMember]
        AllowCompressDocuments = 96,

        [EnumMember]
        ConcurrentEngineering = 97,

        [EnumMember]
        DocumentGeneratorExtraSettings = 98,

        [EnumMember]
        UsePriceLevel = 99,

        [EnumMember]
        DifferentColorSubstituteFields = 100,

        [EnumMember]
        SetCopyRelevant = 101,

        [EnumMember]
        UseSystemOfUnits = 102,

        /// <summary>
        /// Display of empty attributes of type "LongText" should be deactivated here
        /// - generally and specific for element definitions
        /// </summary>
        [EnumMember]
        SaveEmptyAndRelevantGlobalAttributesOfTypeText = 103,

        /// <summary>
        /// Defines whether the further behavior of concurrent engineering takes into account the
        /// setting in the project and wheather added memberships are released.
        /// </summary>
        [EnumMember]
        ConcurrentEngineeringDependingOnProposal = 104,

        [EnumMember]
        WithoutSubConfiguration = 105,

        [EnumMember]
        ProposalListMaxRowNumber = 106,

        [EnumMember]
        CalculationUpdatePauseable = 107,

        [EnumMember]
        AutoSaveUserSettings = 108,

        [EnumMember]
        AutoSaveUserSettingsTime = 109,

        /// <summary>
        /// The six AoSelectColorForValue members run A, O, C, E, I, F against 110 to 115. A
        /// letter's value therefore follows this declaration order, not the alphabet: C is 112, not
        /// 111.
        /// </summary>
        [EnumMember]
        AoSelectColorForValueA = 110,

        [EnumMember]
        AoSelectColorForValueO = 111,

        [EnumMember]
        AoSelectColorForValueC = 112,

        [EnumMember]
        AoSelectColorForValueE = 113,

        [EnumMember]
        AoSelectColorForValueI = 114,

        [EnumMember]
        AoSelectColorForValueF = 115,

        [EnumMember]
        LightenAmmountPercentage = 116,

        /// <summary>
        /// Numbering jumps from 116 to 130, so 117 to 129 have no member, and casting any of them
        /// gives an undefined value.
        /// </summary>
        [EnumMember]
        EventCleanupPeriod = 130,

        [EnumMember]
        StandardThemeName = 131,

        [EnumMember]
        DoubleClickToOpenConfigurationEditor = 132,

        [EnumMember]
        HighlightValidProposalsInGrid = 133,

        [EnumMember]
        CheckChangedConfiguratorValidityOnlyInBranch = 134,

        [EnumMember]
        DocumentGeneratorMode = 135,

        [EnumMember]
        TextControlAlternatePDFExport = 136,

        [EnumMember]
        UseLightMode = 137,
                
        /// <summary>
        /// If true, the third company type will not be used at all!
        /// The fields will be hidden, no list will be shown, no copy!
        /// The third company type will be omited in calculation!
        /// </summary>
        [EnumMember]
        WithoutCompany3 = 138,

        /// <summary>
        /// If true, the fourth company type will not be used at all!
        /// The fields will be hidden, no list will be shown, no copy!
        /// The fourth company type will be omited in calculation!
        /// </summary>
        [EnumMember]
        WithoutCompany4 = 139,

        [EnumMember]
        LongtextFullTextSearch = 140,

        [EnumMember]
        WebDefaultDocument = 141,

        [EnumMember]
        WebPreviewDocument = 142,

        [EnumMember]
        WebQuickQuoteDocument = 143,

        [EnumMember]
        UseLocalMailProgram = 144,

        [EnumMember]
        RoleBasedAccessForProjectsAndProposals = 145,

        [EnumMember]
        PasswordSecurityRequirements = 146,

        [EnumMember]
        ProjectsAndProposalsMode = 147,

        [EnumMember]
        MaxDocumentRecursionDepth = 148,

        [EnumMember]
        UsePersonPositionAsText = 149,

        /// <summary>
        /// This member is separate from PasswordSecurityRequirements (146) and has its own value,
        /// 150; the enum does not link the two.
        /// </summary>
        [EnumMember]
        OtherSec_PasswordSecurityRequirements = 150,

        /// <summary>
        /// SMTP_HOST to SMTP_USE_WINDOWS_AUTH (151 to 157) are distinct from the Smtp members at 45
        /// to 50, the MailSender members at 160 to 166, and the LeegooBuilder_ members at 167 to
        /// 169. Nothing in the enum ties these groups together, so each setting is addressed only
        /// by its own value.
        /// </summary>
        [EnumMember]
        SMTP_HOST = 151,

        [EnumMember]
        SMTP_PORT = 152,

        [EnumMember]
        SMTP_USERNAME = 153,

        [EnumMember]
        SMTP_PASSWORD_ENC = 154,

        [EnumMember]
        SMTP_SENDER_ADDRESS = 155,

        [EnumMember]
        SMTP_USE_SSL = 156,

        [EnumMember]
        SMTP_USE_WINDOWS_AUTH = 157,

        [EnumMember]
        NOTIFICATION_EVENT_RECIPIENTS = 158,

        [EnumMember]
        MailExportLocalProgram = 159,

        [EnumMember]
        MailSenderServer = 160,

        [EnumMember]
        MailSenderPort = 161,

        [EnumMember]
        MailSenderUserName = 162,

        [EnumMember]
        MailSenderPassword = 163,

        [EnumMember]
        MailSenderSenderAddress = 164,

        [EnumMember]
        MailSenderSSLConnection = 165,

        [EnumMember]
        MailSenderDefaultCredentials = 166,

        [EnumMember]
        LeegooBuilder_MailServerHost = 167,

        [EnumMember]
        LeegooBuilder_MailServerPort = 168,

        [EnumMember]
        LeegooBuilder_SenderAddress = 169,

        [EnumMember]
        ATTRIBUTE_USER_ATTRIBUTES = 170,

        [EnumMember]
        AssignEmptyAttributesFromConfigurator = 171,

        [EnumMember]
        CalculateConfigurationItemQuantityBasedOnPriceListItemQuantity = 172,

        [EnumMember]
        Changes_Change_LeftMargin = 173,

        [EnumMember]
        DataProtectionText = 174,

        [EnumMember]
        DocumentGenerationFlags_UseTrackChanges = 175,

        [EnumMember]
        EDIT_VALUE_ITEM_FOR_ALL_LANGUAGES = 176,

        [EnumMember]
        EnableExternalConfiguratorSupplies = 177,

        [EnumMember]
        PageRisAltimeter = 178,

        [EnumMember]
        PersonItem_PrepareStringFormer = 179,

        [EnumMember]
        PersonSignature2AttrGlobId = 180,

        [EnumMember]
        SerialPrintTrackChanges = 181,

        [EnumMember]
        SubmissionParameter1 = 182,

        [EnumMember]
        VisualIdentificationCheckType = 183,

        [EnumMember]
        LogicOnlySubconfigurationEREP = 184,

        [EnumMember]
        CountOfProposalInSearchForSalesagent = 185,

        /// <summary>
        /// CURRENCYCODE (186) is a different member from DefaultCurrency (0). Like the other
        /// upper-case members, its name is serialized exactly as written.
        /// </summary>
        [EnumMember]
        CURRENCYCODE = 186,

        [EnumMember]
        REGIONCULTURE = 187,

        [EnumMember]
        SCRIPT_COMMAND_TIMEOUT = 188,

        [EnumMember]
        SCALEINFO_RECORDCOUNT = 189,

        [EnumMember]
        LABELDESIGNER_WORDPROCESSOR = 190,

        /// <summary>
        /// The ENABLE_MAIL_ON members fill 191 to 203 without gaps, thirteen in all. They are plain
        /// values, not bit flags: the enum has no [Flags] and the numbers are not powers of two.
        /// ORing two of them gives an unrelated number; for example, 191 | 192 is 255, which is not
        /// a member.
        /// </summary>
        [EnumMember]
        ENABLE_MAIL_ON_EXPORT_FAILED = 191,

        [EnumMember]
        ENABLE_MAIL_ON_EXPORT_SUCCESS = 192,

        [EnumMember]
        ENABLE_MAIL_ON_IMPORT_FAILED = 193,

        [EnumMember]
        ENABLE_MAIL_ON_IMPORT_SUCCESS = 194,

        [EnumMember]
        ENABLE_MAIL_ON_JOBERROR = 195,

        [EnumMember]
        ENABLE_MAIL_ON_BARLABELSERVICE = 196,

        [EnumMember]
        ENABLE_MAIL_ON_SCRIPT_FAILED = 197,

        [EnumMember]
        ENABLE_MAIL_ON_SCRIPT_SUCCESS = 198,

        [EnumMember]
        ENABLE_MAIL_ON_USERLOCKED = 199,

        [EnumMember]
        ENABLE_MAIL_ON_USERLOGIN = 200,

        [EnumMember]
        ENABLE_MAIL_ON_USERLOGOFF = 201,

        [EnumMember]
        ENABLE_MAIL_ON_USERLOGIN_FAILED = 202,

        [EnumMember]
        ENABLE_MAIL_ON_WEIGHINGSCALE_DIFFERENCE = 203,

        [EnumMember]
        SystemviewSystemstartname = 204,

        [EnumMember]
        CompressKonfigLongtext = 205,

        [EnumMember]
        TextModuleFilter = 206,

        /// <summary>
        /// At 207, this member has the highest value. A member added after it needs its own
        /// [EnumMember] attribute, because under [DataContract] DataContractSerializer refuses to
        /// serialize an enum value whose member lacks one.
        /// </summary>
        [EnumMember]
        EanContentExportClassBasicDescriptionLanguageIdent = 207,

    }
}
