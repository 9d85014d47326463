/*
 * Caches PropertyInfo lookups in a two-level dictionary, from type to property name to
 * PropertyInfo. GetPropertyInfo fills it lazily, one name at a time, under two locks.
 * GetAllPropertyInfos loads every public instance property of a type in one pass. The locks are
 * static and shared by all helper instances, while each instance keeps its own cache.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers
{

    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Reflection;

    internal class KnownPropertyInfos : Dictionary<string, PropertyInfo>
    {
    }

    internal class KnownClasses : Dictionary<Type, KnownPropertyInfos>
    {
    }

    public class SubstitutionReflectionHelper
    {
        private KnownClasses KnownClasses { get; set; }

        public SubstitutionReflectionHelper()
        {
            KnownClasses = new KnownClasses();
        }

        /// <summary>
        /// Returns the cached PropertyInfo for name on T and reflects it only on the first request.
        /// A name with no matching property is cached as null, so later calls return null without a
        /// new lookup.
        /// </summary>
        public PropertyInfo GetPropertyInfo<T>(string name)
        {
            KnownPropertyInfos knownPropertyInfos = null;
            PropertyInfo knownPropertyInfo = null;

            Type classType = typeof(T);

            // This lock only covers finding or adding the per-type dictionary. The name lookup
            // then runs under the second lock.
            lock (_knownClassesLock)
            {
                if (!KnownClasses.TryGetValue(classType, out knownPropertyInfos))
                {
                    knownPropertyInfos = new KnownPropertyInfos();
                    KnownClasses.Add(classType, knownPropertyInfos);
                }
            }

            lock (_knownPropertyInfosLock)
            {
                if (!knownPropertyInfos.TryGetValue(name, out knownPropertyInfo))
                { 
                    // Type.GetProperty(string) finds public properties and matches the name
                    // case-sensitively.
                    knownPropertyInfo = classType.GetProperty(name);
                    knownPropertyInfos.Add(name, knownPropertyInfo);
                }
            }
            
            return knownPropertyInfo;
        }

        /// <summary>
        /// Fills the cache only when T has no entry yet. A type already added by GetPropertyInfo
        /// keeps just the names requested so far.
        /// </summary>
        public void GetAllPropertyInfos<T>()
        {
            Type classType = typeof(T);

            if (!KnownClasses.TryGetValue(classType, out KnownPropertyInfos knownPropertyInfos))
            {
                knownPropertyInfos = new KnownPropertyInfos();
                KnownClasses.Add(classType, knownPropertyInfos);

                PropertyInfo[] pInfos = classType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
                foreach (PropertyInfo pInfo in pInfos)
                {
                    knownPropertyInfos.Add(pInfo.Name, pInfo);
                }
            }
        }

        /// <summary>
        /// Static, so every instance goes through the same two locks.
        /// </summary>
        private static object _knownClassesLock = new object();
        private static object _knownPropertyInfosLock = new object();
    }
}
