/*
 * Declares one contract that takes an exception for processing and returns nothing.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    public interface IExceptionProcesser
    {
        void Process(Exception e);
    }
}
