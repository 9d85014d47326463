/*
 * Keeps two process-wide flags, one for the supplier mode command and one for the customer mode
 * command; each is read and written through a static property over a private static field that
 * starts false.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	public static class DocumentGeneratorRepresentUniCodeAdress
	{
		public static bool IsUniCodeSupplierModeCommandEnabled
		{
			get
			{
				return _isUniCodeSupplierModeCommandEnabled;
			}
			set
			{
				_isUniCodeSupplierModeCommandEnabled = value;
			}
		}

		public static bool IsUniCodeCustomerModeCommandEnabled
		{
			get
			{
				return _isUniCodeCustomerModeCommandEnabled;
			}
			set
			{
				_isUniCodeCustomerModeCommandEnabled = value;
			}
		}
		#region private static members
		private static bool _isUniCodeSupplierModeCommandEnabled = false;
		private static bool _isUniCodeCustomerModeCommandEnabled = false;

		#endregion
	}
}
