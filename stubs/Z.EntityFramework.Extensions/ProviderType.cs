// Stand-in for Z.BulkOperations' ProviderType: the database providers a licence is checked for.
namespace Z.BulkOperations
{
    public enum ProviderType
    {
        SqlServer
    }
}
