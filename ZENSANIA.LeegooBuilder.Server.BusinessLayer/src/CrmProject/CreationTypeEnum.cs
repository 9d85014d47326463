namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmProject
{
    /// <summary>
    /// The control a custom definition of a project is entered with; stored as a number in the
    /// definition's type.
    /// </summary>
    public enum CreationTypeEnum
    {
        TextBox,
        Listbox,
        CheckBox,
        DateTimePicker,
        SearchDlg
    }
}
