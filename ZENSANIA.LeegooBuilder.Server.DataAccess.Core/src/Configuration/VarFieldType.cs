/*
 * Numbers the kinds of variable field used by the configuration data, from None at 0 to
 * ScopeOfServiceIndex at 52, with no gaps in the sequence.
 */
using System.Linq.Expressions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    #region VarFieldType

    public enum VarFieldType
    {
        None = 0,
        AttributeInheritance = 1,
        ProductlinienOption = 2,
        Protected = 3,
        PriceFamily = 4,
        PriceFactor = 5,
        Locked = 6,
        /// <summary>
        /// The forty PGStatement members run in order from 7 to 46, so PGStatement_Fn has the value
        /// n plus 6: PGStatement_F01 is 7 and PGStatement_F10 is 16. Every value is written out
        /// explicitly, so a stored number keeps its meaning only as long as these assignments stay
        /// as they are.
        /// </summary>
        PGStatement_F01 = 7,
        PGStatement_F02 = 8,
        PGStatement_F03 = 9,
        PGStatement_F04 = 10,
        PGStatement_F05 = 11,
        PGStatement_F06 = 12,
        PGStatement_F07 = 13,
        PGStatement_F08 = 14,
        PGStatement_F09 = 15,
        PGStatement_F10 = 16,
        PGStatement_F11 = 17,
        PGStatement_F12 = 18,
        PGStatement_F13 = 19,
        PGStatement_F14 = 20,
        PGStatement_F15 = 21,
        PGStatement_F16 = 22,
        PGStatement_F17 = 23,
        PGStatement_F18 = 24,
        PGStatement_F19 = 25,
        PGStatement_F20 = 26,
        PGStatement_F21 = 27,
        PGStatement_F22 = 28,
        PGStatement_F23 = 29,
        PGStatement_F24 = 30,
        PGStatement_F25 = 31,
        PGStatement_F26 = 32,
        PGStatement_F27 = 33,
        PGStatement_F28 = 34,
        PGStatement_F29 = 35,
        PGStatement_F30 = 36,
        PGStatement_F31 = 37,
        PGStatement_F32 = 38,
        PGStatement_F33 = 39,
        PGStatement_F34 = 40,
        PGStatement_F35 = 41,
        PGStatement_F36 = 42,
        PGStatement_F37 = 43,
        PGStatement_F38 = 44,
        PGStatement_F39 = 45,
        PGStatement_F40 = 46,
        /// <summary>
        /// The members after the PGStatement run continue at 47, directly after PGStatement_F40 at
        /// 46.
        /// </summary>
        EditState = 47,
        EditStateWasReleased = 48,
        Band = 49,
        PositionReferenceDate = 50,
        MultipleCallableFlags = 51,
        ScopeOfServiceIndex = 52,
    }

    #endregion

}
