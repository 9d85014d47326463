/*
 * Describes a traveling user: user and person IDs, user name, name, host name and the start time.
 * Each property keeps its value in a private field and assigns it through SetProperty from
 * InfoBaseClass. All six are data members.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode
{
    [DataContract]
    public class TravelingUserInfo : InfoBaseClass
    {
        /// <summary>
        /// UserId and PersonId are separate Guids, and nothing in this class links one to the
        /// other.
        /// </summary>
        private Guid _userId;

        [DataMember]
        public Guid UserId
        {
            get => _userId;
            set => SetProperty(ref _userId, value);
        }

        private string _userName;

        [DataMember]
        public string UserName
        {
            get => _userName;
            set => SetProperty(ref _userName, value);
        }
        
        /// <summary>
        /// The DateTime is stored as set, with no conversion of its Kind.
        /// </summary>
        private DateTime _startingDateTime;

        [DataMember]
        public DateTime StartingDateTime
        {
            get => _startingDateTime;
            set => SetProperty(ref _startingDateTime, value);
        }

        /// <summary>
        /// HostName and the two names can stay null, because no constructor sets them.
        /// </summary>
        private string _hostName;

        [DataMember]
        public string HostName
        {
            get => _hostName;
            set => SetProperty(ref _hostName, value);
        }
        
        private Guid _personId;

        [DataMember]
        public Guid PersonId
        {
            get => _personId;
            set => SetProperty(ref _personId, value);
        }

        private string _name;

        [DataMember]
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }
    }
}
