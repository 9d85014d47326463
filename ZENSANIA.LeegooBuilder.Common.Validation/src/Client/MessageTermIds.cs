namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// Message term ids the validator hands back through nameof; each value equals its constant name.
    /// </summary>
    internal static class Constants
    {
        internal static class ErrorMessages
        {
            /// <summary>
            /// Each id comes from nameof, so renaming a constant silently changes the term id the
            /// validator hands back. Rename the matching term entry at the same time.
            /// </summary>
            public const string AllComponentsAreReleased = nameof(AllComponentsAreReleased);
            public const string CalculationGridStillLoading = nameof(CalculationGridStillLoading);
            public const string CannotMoveComponentUnderneathItself = nameof(CannotMoveComponentUnderneathItself);
            public const string CannotReplaceComponentWithItself = nameof(CannotReplaceComponentWithItself);
            public const string ConfigurationItemHasNoSpecializedCalculationData = nameof(ConfigurationItemHasNoSpecializedCalculationData);
            public const string CurrentCalculationColumnIsReadOnly = nameof(CurrentCalculationColumnIsReadOnly);
            /// <summary>
            /// Unlike its neighbours, this id includes the "MSG_" prefix, so dropping the prefix to
            /// match the others changes the value.
            /// </summary>
            public const string MSG_NoFreeElements = nameof(MSG_NoFreeElements);
            public const string NoCalculationColumnSelected = nameof(NoCalculationColumnSelected);
            public const string NoComponentsInSourceConfiguration = nameof(NoComponentsInSourceConfiguration);
            public const string NoItemsToChangeInCalculationDataGrid = nameof(NoItemsToChangeInCalculationDataGrid);
            public const string SourceProposalIsGenerallyViewOnly = nameof(SourceProposalIsGenerallyViewOnly);
            public const string TooFewCalculationViewsForFindDialog = nameof(TooFewCalculationViewsForFindDialog);
        }
    }

    /// <summary>
    /// Image message term ids, used through nameof like <see cref="Constants.ErrorMessages"/>.
    /// </summary>
    internal static class Messages
    {
        /// <summary>
        /// As with ErrorMessages, renaming a constant changes the id it carries. These sit directly
        /// in the namespace, so callers write Messages.X rather than going through Constants.
        /// </summary>
        public const string NoImageSelected = nameof(NoImageSelected);
        public const string NotAllowedToAddImages = nameof(NotAllowedToAddImages);
        public const string NotAllowedToDeleteImage = nameof(NotAllowedToDeleteImage);
        public const string NotAllowedToEditImageCategory = nameof(NotAllowedToEditImageCategory);
        public const string NotAllowedToEditImageDescription = nameof(NotAllowedToEditImageDescription);
        public const string NotAllowedToRotateImages = nameof(NotAllowedToRotateImages);
    }
}
