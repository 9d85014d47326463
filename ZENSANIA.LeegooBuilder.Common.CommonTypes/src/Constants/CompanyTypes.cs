namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// Which companies of a project a lookup loads: the customer (Company2, the internal company)
    /// or the supplier (Company1, the external company). The numbers follow CompanyType.
    /// </summary>
    public enum CompanyTypes
    {
        Supplier = 1,
        Customer = 2,
        ExtCompany = Supplier,
        IntCompany = Customer
    }
}
