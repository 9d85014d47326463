namespace OSVersionExtension
{
    /// <summary>
    /// Facts about the running operating system.
    /// </summary>
    public static class OSVersion
    {
        private const string ProductOptionsKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\ProductOptions";

        /// <summary>
        /// True on a Windows server edition (ProductType other than "WinNT"); false elsewhere.
        /// </summary>
        public static bool IsServer
        {
            get
            {
                var productType = new RegistryProviderDefault().GetValue(ProductOptionsKey, "ProductType", null) as string;
                return productType != null && !productType.Equals("WinNT", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
