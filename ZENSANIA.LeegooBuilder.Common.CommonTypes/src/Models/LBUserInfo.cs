/*
 * Describes a user for serialization, with display helpers that prefer the full name and fall back
 * to the login name; LBUserInfos is a plain list of such users.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class LBUserInfo
    {
        [DataMember]
        public Guid UserID { get; set; }
        [DataMember]
        public String LoginName { get; set; }

        [DataMember]
        public String FullName { get; set; }

        [IgnoreDataMember]
        public String FullNameExtended
        {
            // With FullName "A B" and LoginName "ab" this gives "A B (ab)"; a null or empty
            // FullName gives just the login name.
            get
            {
                if (String.IsNullOrEmpty(FullName))
                {
                    return LoginName;
                }

                return FullName + " (" + LoginName + ")";
            }
        }

        [DataMember]
        public Boolean IsPassive { get; set; }

        /// <summary>
        /// Derived from IsPassive and not a data member, so it is not serialized.
        /// </summary>
        public Boolean IsActive { get { return !IsPassive; } }

        public override string ToString()
        {
            if (!String.IsNullOrEmpty(FullName))
                return FullName;

            return LoginName;
        }
    }

    public class LBUserInfos : List<LBUserInfo>
    {
        public LBUserInfos()
        {
            
        }
        public LBUserInfos(IEnumerable<LBUserInfo> source)
            : base(source)
        {

        }
    }
}
