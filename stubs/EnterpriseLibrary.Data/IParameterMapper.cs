// Stand-in for Enterprise Library's IParameterMapper: puts the values of a call into the parameters of a command.
using System.Data.Common;

namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public interface IParameterMapper
    {
        void AssignParameters(DbCommand command, object[] parameterValues);
    }
}
