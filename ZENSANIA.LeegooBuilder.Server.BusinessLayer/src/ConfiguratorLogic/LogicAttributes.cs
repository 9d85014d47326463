/*
 * Keeps configurator attributes in list order plus a name index for lookups, with each name
 * allowed once. Only the new Add, Remove and Clear update both structures. Calls through a
 * List<LogicAttribute> reference, and members such as Insert or AddRange, change the list alone.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
    public class LogicAttributes : List<LogicAttribute>
    {
        private readonly Dictionary<string, LogicAttribute> _dictionaryAttributes;

        public LogicAttributes()
        {
            _dictionaryAttributes = new Dictionary<string, LogicAttribute>();
        }

        public new bool Add(LogicAttribute attribute)
        {
            // Duplicates are detected by Name, not by reference, and are rejected with false.
            if (Contains(attribute)) return false;
            base.Add(attribute);
            _dictionaryAttributes.Add(attribute.Name, attribute);
            return true;
        }

        public new void Clear()
        {
            base.Clear();
            _dictionaryAttributes.Clear();
        }

        public bool Contains(LogicAttribute attribute)
        {
            return ContainsName(attribute.Name);
        }

        public bool ContainsName(string attributeName)
        {
            return _dictionaryAttributes.ContainsKey(attributeName);
        }

        /// <summary>
        /// Attributes marked irrelevant don't count, however invalid they are.
        /// </summary>
        public int CountInvalid => FindAll(item => item.IsRelevant && !item.IsValid).Count;

        public LogicAttribute FindByName(string attributeName, bool ignoreCase = false)
        {
            if (ignoreCase)
            {
                // Only the query is upper-cased, and keys keep their stored case, so this finds
                // only names stored in upper case.
                attributeName = attributeName?.ToUpper();
            }
            if (attributeName != null && _dictionaryAttributes.ContainsKey(attributeName))
            {
                return _dictionaryAttributes[attributeName];
            }
            return null;
        }

        public bool TryFindByName(string attributeName, out LogicAttribute logicAttribute)
        {
            // Always case-sensitive.
            logicAttribute = FindByName(attributeName);
            return logicAttribute != null;
        }

        public LogicAttribute FindByID(Guid? configuratorAttributeID)
        {
            // Linear search over the list, comparing the configurator ID.
            return Find(attr => attr.ConfiguratorAttribute.ConfiguratorAttributeID == configuratorAttributeID);
        }

        public void ResetIsProcessed()
        {
            foreach (var attribute in this)
            {
                attribute.IsProcessed = false;
            }
        }

        public int CountUnProcessed => FindAll(item => !item.IsProcessed).Count;

        public new void Remove(LogicAttribute attribute)
        {
            if (Contains(attribute))
            {
                base.Remove(attribute);
                _dictionaryAttributes.Remove(attribute.Name);
            }
        }
    }
}
