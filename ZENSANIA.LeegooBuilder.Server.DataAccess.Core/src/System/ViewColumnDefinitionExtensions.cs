/*
 * Classifies view column definitions by comparing their FieldName with the property path that
 * SystemViewHelper returns for the calculation master-data module. GetFieldName returns the last
 * dot-separated part of FieldName.
 */
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public static class ViewColumnDefinitionExtensions
    {
        public static bool IsElementCalculationData(this ViewColumnDefinition cdef)
        {
            // The result is true when FieldName begins with the path registered for the
            // FieldCalculationParameter category.
            return cdef.FieldName.StartsWith(SystemViewHelper.GetSystemViewClassData(ModuleName.CalculationMasterData.EnumToString(), FieldCategory.FieldCalculationParameter).propertyPath);
        }

        public static bool IsElementCustomDefinition(this ViewColumnDefinition cdef)
        {
            // The same prefix test is used, but against the path for the CalculationVariable
            // category.
            return cdef.FieldName.StartsWith(SystemViewHelper.GetSystemViewClassData(ModuleName.CalculationMasterData.EnumToString(), FieldCategory.CalculationVariable).propertyPath);
        }

        public static string GetFieldName(this ViewColumnDefinition cdef)
        {
            // For example, "A.B.Price" gives "Price", and a name with no dot is returned
            // unchanged.
            return cdef.FieldName.Split('.').Last();
        }
    }
}
