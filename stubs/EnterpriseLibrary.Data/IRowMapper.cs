// Stand-in for Enterprise Library's IRowMapper<T>: builds one object from the current row of a reader.
using System.Data;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public interface IRowMapper<TResult>
    {
        TResult MapRow(IDataRecord row);
    }
}
