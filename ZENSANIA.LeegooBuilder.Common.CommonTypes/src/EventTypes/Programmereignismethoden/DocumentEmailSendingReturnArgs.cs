/*
 * Empty data contract; an instance carries no data.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class DocumentEmailSendingReturnArgs
{
}
