/*
 * A result type with no members, so its data contract carries no data.
 */
using System;
using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [Serializable]
    [DataContract]
    public class SendEmailResult
    {
        public SendEmailResult()
        {
        }
    }
}
