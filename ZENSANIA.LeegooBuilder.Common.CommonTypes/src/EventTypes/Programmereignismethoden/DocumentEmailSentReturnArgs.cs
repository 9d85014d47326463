/*
 * Empty data contract with no members, so it returns nothing.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

[DataContract]
public class DocumentEmailSentReturnArgs
{
}
