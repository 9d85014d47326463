/*
 * Event data carrying the state an object is about to enter.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
    public class ObjectStateChangingEventArgs : EventArgs
    {
        public ObjectState NewState { get; set; }
    }
}
