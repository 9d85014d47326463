/*
 * Extension methods classify a CombinationMatrixConstraintValue by checking whether it appears in
 * one of two static lists in CombinationMatrixConstants. One list holds the four values with
 * overwrite and the other the four with a one-to-one relation. The two combined values, overwrite
 * plus one-to-one, appear in both lists, so both checks return true for them. Any value in neither
 * list makes both methods return false.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    public static class CombinationMatrixConstraintValueMethods
    {
        public static Boolean IsOverwritePseudoLogicEnum(this CombinationMatrixConstraintValue value)
        {
            return CombinationMatrixConstants.CombinationMatrixConstraintValueWithOverwrite.Contains(value);
        }

        public static Boolean IsOneToOneRelationEnum(this CombinationMatrixConstraintValue value)
        {
            return CombinationMatrixConstants.CombinationMatrixConstraintValueWithOneToOne.Contains(value);
        }
    }

    public static class CombinationMatrixConstants
    {
        /// <summary>
        /// The lists are public, static and mutable, so adding or removing an entry changes what
        /// the matching extension method returns for every caller.
        /// </summary>
        public static List<CombinationMatrixConstraintValue> CombinationMatrixConstraintValueWithOverwrite = new List<CombinationMatrixConstraintValue>()
        {
            CombinationMatrixConstraintValue.CanWithOverwrite,
            CombinationMatrixConstraintValue.MustWithOverwrite,
            CombinationMatrixConstraintValue.CanWithOverwriteAndOneToOneRelation,
            CombinationMatrixConstraintValue.MustWithOverwriteAndOneToOneRelation
        };

        public static List<CombinationMatrixConstraintValue> CombinationMatrixConstraintValueWithOneToOne = new List<CombinationMatrixConstraintValue>()
        {
            CombinationMatrixConstraintValue.CanWithOneToOneRelation,
            CombinationMatrixConstraintValue.MustWithOneToOneRelation,
            CombinationMatrixConstraintValue.CanWithOverwriteAndOneToOneRelation,
            CombinationMatrixConstraintValue.MustWithOverwriteAndOneToOneRelation
        };
    }
}
