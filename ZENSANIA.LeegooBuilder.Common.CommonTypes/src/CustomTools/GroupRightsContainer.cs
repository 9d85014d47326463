/*
 * Keeps one permission flag per group in two serialized parallel lists, where the same index in
 * each belongs together; Add appends to both so they stay aligned, and lookups go by position or
 * by a group id's first position.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools
{
    [DataContract]
    public class GroupRightsContainer
    {
        [DataMember]
        private List<Guid> guids = new List<Guid>();
        [DataMember]
        private List<bool> values = new List<bool>();

        public bool this [int index]
        {
            get => values[index];
            set => values[index] = value;
        }

        public Guid GetGroupId(int index)
        {
            return guids[index];
        }
        public void Add(Guid guid, bool value)
        {
            guids.Add(guid);
            values.Add(value);
        }

        public void SetPermission(Guid groupId, bool permission)
        {
            // An unknown id gives index -1, which makes the list access throw.
            int index = guids.IndexOf(groupId);
            this[index] = permission;
        }

        public bool HasPermission(Guid groupId)
        {
            int index = guids.IndexOf(groupId);
            return values[index];
        }

        public int Count => guids.Count;
    }
}
