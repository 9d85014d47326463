namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;

/// <summary>
/// Term ids of business layer error messages, passed to <see cref="BusinessLayerException"/>; each value is its own name.
/// </summary>
public static class BusinessLayerError
{
    public const string MissingReferenceObjectID = nameof(MissingReferenceObjectID);
    public const string MissingTargetLanguage = nameof(MissingTargetLanguage);
    public const string SourceConfiguratorversionNotFound = nameof(SourceConfiguratorversionNotFound);
    public const string TargetConfiguratorversionNotFound = nameof(TargetConfiguratorversionNotFound);
    public const string UnequalCountOfComponentsInBranch = nameof(UnequalCountOfComponentsInBranch);
    public const string UnknownSourceConfigurator = nameof(UnknownSourceConfigurator);
    public const string UnknownTargetConfigurator = nameof(UnknownTargetConfigurator);
}
