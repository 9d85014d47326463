/*
 * Plain data holder pairing a KONFIG_BASE_ID value with an optional print-component flag, with no
 * behavior.
 */
using ZENSANIA.DataTransfer;
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public class RepresentationFlag
    {
        public global::System.Guid KONFIG_BASE_ID;

        public global::System.Nullable<bool> PrintComponentFlag;
    }

}
