namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    /// <summary>
    /// Represents the value changed event delegate
    /// </summary>
    /// <param name="sender">Local attribute info which value has changed</param>
    public delegate void ValueChanged(LocalAttributeInfo sender);
}
