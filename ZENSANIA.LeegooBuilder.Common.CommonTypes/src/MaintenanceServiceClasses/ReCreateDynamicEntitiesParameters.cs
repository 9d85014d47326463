/*
 * The request type has no members. In the result, Successful depends only on
 * DynamicEntitiesAssembly being non-null, not on AssemblyHasBeenRecompiled.
 */
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.MaintenanceServiceClasses
{
    public class ReCreateDynamicEntitiesParameters
    {
    }

    public class ReCreateDynamicEntitiesResults
    {
        public bool AssemblyHasBeenRecompiled { get; set; }
        public Assembly DynamicEntitiesAssembly { get; set; }
        public double ProcessingTime { get; set; }
        /// <summary>True when the run produced a (loaded or rebuilt) assembly.</summary>
        public bool Successful => DynamicEntitiesAssembly != null;
    }



}
