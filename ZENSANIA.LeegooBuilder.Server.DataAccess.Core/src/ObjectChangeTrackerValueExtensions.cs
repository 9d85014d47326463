namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	public static class ObjectChangeTrackerValueExtensions
	{
		/// <summary>
		/// Sets a (non-indexed) property by name.
		/// </summary>
		public static void SetValue<T>(this T trackingItem, string propertyName, object value) where T : IObjectWithChangeTracker
		{
			trackingItem.SetValue(propertyName, value, null);
		}
	}
}
