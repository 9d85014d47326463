/*
 * Holds one user setting: its own ID, the owning user's ID, and parameter, context and value
 * strings. Each property keeps its value in a private field and assigns it through SetProperty
 * from DtoBaseClass.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings
{
    public class UserSettingDto : DtoBaseClass, IDto
    {
        private Guid _userSettingsId;

        [DataMember]
        public Guid UserSettingsId
        {
            get { return _userSettingsId; }
            set { SetProperty(ref _userSettingsId, value); }
        }

        private Guid _userId;

        [DataMember]
        public Guid UserId
        {
            get { return _userId; }
            set { SetProperty(ref _userId, value); }
        }

        private string _parameter;

        [DataMember]
        public string Parameter
        {
            get { return _parameter; }
            set { SetProperty(ref _parameter, value); }
        }

        private string _context;

        [DataMember]
        public string Context
        {
            get { return _context; }
            set { SetProperty(ref _context, value); }
        }

        private string _value;

        [DataMember]
        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
        
        /// <summary>
        /// The key is read from UserSettingsId, so changing that ID changes the key. This property
        /// has no setter and is not a data member.
        /// </summary>
        public Guid PrimaryKey => UserSettingsId;
    }
}
