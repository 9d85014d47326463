namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
	/// <summary>
	/// Modifiers are added to a base value; for example, MustWithOverwriteAndOneToOneRelation is
	/// 3+100+10 = 113.
	/// </summary>
	public enum CombinationMatrixConstraintValue
	{
		Default = 0,
		Can = 4,
		Cannot = 2,
		Must = 3,

		CanWithOverwrite = Can + 100,
		CanWithOneToOneRelation = Can + 10,
		CanWithOverwriteAndOneToOneRelation = Can + 100 + 10,

		MustWithOverwrite = Must + 100,
		MustWithOneToOneRelation = Must + 10,
		MustWithOverwriteAndOneToOneRelation = Must + 100 + 10,
		// names the business layer uses: mandatory with overwrite, and the items that are removed
		Overwrite = MustWithOverwrite, Unknown = Cannot
	}
}
