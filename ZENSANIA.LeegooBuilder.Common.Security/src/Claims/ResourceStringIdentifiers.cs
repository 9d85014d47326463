namespace ZENSANIA.LeegooBuilder.Common.Security.Claims
{
    /// <summary>
    /// Identifiers of the resource strings that explain why an action is not allowed; each value is its own name.
    /// </summary>
    public static class ResourceStringIdentifiers
    {
        /// <summary>
        /// Renaming a constant here also changes its string value, so the matching resource entry
        /// has to be renamed with it, or the lookup finds no key. Because these are public
        /// constants, callers in other assemblies compile the string into their own code and keep
        /// the old value until they are rebuilt.
        /// </summary>
        public const string ElementIsFixed = nameof(ElementIsFixed);
        public const string ElementIsLockedByAnotherUser = nameof(ElementIsLockedByAnotherUser);
        public const string ElementIsNotLocked = nameof(ElementIsNotLocked);
        public const string ElementIsNotPriced = nameof(ElementIsNotPriced);
        public const string FoldersCannotBeSent = nameof(FoldersCannotBeSent);
        public const string NoDocumentSelected = nameof(NoDocumentSelected);
        public const string NoElementSelected = nameof(NoElementSelected);
        public const string NoFoldersCanBeDeleted = nameof(NoFoldersCanBeDeleted);
        public const string NoFoldersCanBeEdited = nameof(NoFoldersCanBeEdited);
        public const string NoFoldersCanBeExported = nameof(NoFoldersCanBeExported);
        public const string NoGeneratedDocumentSelected = nameof(NoGeneratedDocumentSelected);
        public const string NoProposalSelected = nameof(NoProposalSelected);
        public const string NoRightToDeleteProjectDocument = nameof(NoRightToDeleteProjectDocument);
        public const string NoRightToDeleteProposalDocument = nameof(NoRightToDeleteProposalDocument);
        public const string NoRightToExportDocument = nameof(NoRightToExportDocument);
        /// <summary>
        /// The value keeps the upper-case "PDF" exactly as spelled, so the resource key has to use
        /// the same spelling.
        /// </summary>
        public const string NoRightToExportPDF = nameof(NoRightToExportPDF);
        public const string NoRightToExportWord = nameof(NoRightToExportWord);
        public const string NoRightToImportDocument = nameof(NoRightToImportDocument);
        public const string NoRightToModifyProjectDocument = nameof(NoRightToModifyProjectDocument);
        public const string NoRightToModifyProposalDocument = nameof(NoRightToModifyProposalDocument);
        public const string NoRightToPrintDocument = nameof(NoRightToPrintDocument);
        public const string NoRightToSaveProposalDocument = nameof(NoRightToSaveProposalDocument);
        public const string NoRightToSendDocument = nameof(NoRightToSendDocument);
        public const string NotAllowedToCopyElement = nameof(NotAllowedToCopyElement);
        public const string NotAllowedToCreateElement = nameof(NotAllowedToCreateElement);
        public const string NotAllowedToDeleteElement = nameof(NotAllowedToDeleteElement);
        public const string NotAllowedToEditCalculationData = nameof(NotAllowedToEditCalculationData);
        public const string NotAllowedToEditTextElements = nameof(NotAllowedToEditTextElements);
        public const string NotAllowedToLockElement = nameof(NotAllowedToLockElement);
        public const string NotAllowedToModifyElement = nameof(NotAllowedToModifyElement);
        public const string NotAllowedToRemoveLockOnElement = nameof(NotAllowedToRemoveLockOnElement);
        public const string ProposalIsReleased = nameof(ProposalIsReleased);
        public const string ProposalIsViewOnly = nameof(ProposalIsViewOnly);
        public const string TextIsChecked = nameof(TextIsChecked);
    }
}
