/*
 * Defines four enums for assertion conditions, collection access, implicit use kinds and implicit
 * use targets. The three [Flags] enums build some members by OR-ing others, so a combined member
 * tests positive for each of its parts.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;

public enum AssertionConditionType
{
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3
}

[Flags]
public enum CollectionAccessType
{
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    /// <summary>
    /// UpdatedContent is 2 | 4 = 6, so a value of UpdatedContent also has the ModifyExistingContent
    /// bit set.
    /// </summary>
    UpdatedContent = ModifyExistingContent | 4
}

[Flags]
public enum ImplicitUseKindFlags
{
    /// <summary>
    /// Default is 1 | 2 | 4 = 7 and leaves out InstantiatedNoFixedConstructorSignature (8).
    /// </summary>
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8
}

[Flags]
public enum ImplicitUseTargetFlags
{
    Default = Itself,
    Itself = 1,
    Members = 2,
    WithMembers = Itself | Members
}
