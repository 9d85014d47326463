/*
 * Lists label positions and edit styles, numbered in order from 0. For example, lpTop is 1 and
 * esCheckBox is 7.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public enum EsLabelPosition
    {
        lpLeft = 0,
        lpTop,
        lpRight
    }

    public enum EsEditStyle
    {
        esEdit = 0,
        esCombo,
        esCheckListBox,
        esListBox,
        esRadioGroup,
        esMemo,
        esCurrencyEdit,
        esCheckBox,
        esDateEdit,
        esPictureListBox
    }    
}
