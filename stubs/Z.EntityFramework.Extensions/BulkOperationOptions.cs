// Stand-in for Z.BulkOperations' BulkOperation<T> and BulkOperationOptions<T>: the options the server sets on a bulk call.
using System.Data.Common;

namespace Z.BulkOperations
{
    public class BulkOperation<T>
    {
        // Keep the key values the entities carry, also for database-generated keys.
        public bool InsertKeepIdentity { get; set; }

        public DbTransaction Transaction { get; set; }
    }

    public class BulkOperationOptions<T> : BulkOperation<T>
    {
        public bool MergeKeepIdentity { get; set; }

        public bool SynchronizeKeepidentity { get; set; }
    }
}
