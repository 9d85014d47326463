/*
 * Holds an email to send: subject, body, recipient and CC address lists, and optional proposal or
 * project document IDs. Every property keeps its value in a private field and assigns it through
 * SetProperty from BindableBase. The data contract writes the members in Order 10 to 60.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Parameters
{
    [Serializable]
    [DataContract]
    public class SendEmailArgs : BindableBase
    {
        /// <summary>
        /// A newly constructed instance starts with empty text and empty lists, not nulls, though
        /// the setters still accept null.
        /// </summary>
        private string _subject = "";

        [DataMember(Order = 10)]
        public string Subject
        {
            get => _subject;
            set => SetProperty(ref _subject, value);
        }

        private string _body = "";

        [DataMember(Order = 20)]
        public string Body
        {
            get => _body;
            set => SetProperty(ref _body, value);
        }

        /// <summary>
        /// The getter hands out the stored list itself, so adding addresses to it changes this
        /// instance without going through the setter.
        /// </summary>
        private List<string> _recipients = new List<string>();

        [DataMember(Order = 30)]
        public List<string> Recipients
        {
            get => _recipients;
            set => SetProperty(ref _recipients, value);
        }

        private List<string> _carbonCopy = new List<string>();

        [DataMember(Order = 40)]
        public List<string> CarbonCopy
        {
            get => _carbonCopy;
            set => SetProperty(ref _carbonCopy, value);
        }

        /// <summary>
        /// Either document ID may stay null; both can be set at once.
        /// </summary>
        private Guid? _proposalDocumentID;

        [DataMember(Order = 50)]
        public Guid? ProposalDocumentID
        {
            get => _proposalDocumentID;
            set => SetProperty(ref _proposalDocumentID, value);
        }

        private Guid? _projectDocumentID;

        [DataMember(Order = 60)]
        public Guid? ProjectDocumentID
        {
            get => _projectDocumentID;
            set => SetProperty(ref _projectDocumentID, value);
        }
    }
}
