/*
 * Supplies support types for document generation: a parameter bundle of services and system code
 * tables for long-text view models, static helpers that split query condition strings,
 * change-notifying and plain data holders, a log message that derives a time in milliseconds, and
 * a relay for tree-list change events. The parse helpers share one condition string and an index
 * passed by ref; each reads from the index onward and leaves it past what it consumed, so one
 * condition fits a sequence of first argument, operator and second argument, if part and else
 * part, separated by semicolons.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using PrismCompatibility.ServiceLocator;
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Collects the services, current user and system code tables a long-text view model works
    /// with; the three SysCodes properties stay unset until InitSysCodes fills them.
    /// </summary>
    public class LongtextViewModelParameterClass //VMP
    {
        public IClientValidator ClientValidator { get; set; }
        public IEventAggregator EventAggregator { get; set; }

        public ITranslator Translator { get; set; }

        public DocumentQueryConditionsClass DocumentQueryConditionsClass { get; set; }

        public IServiceLocator ServiceLocator { get; set; }
        public IUserSettingsService UserSettingsService { get; set; }
        public SysCodes SysCodesSpracheSys { get; set; }

        public SysCodes SysCodesTEXTBAUSTEINART { get; set; }

        public SysCodes SysCodesGroupCharacteristics { get; set; }

        public LongtextPropertiesEventHandlerClass LongtextPropertiesEventHandlerClass { get; set; }

        public Guid CurrentUserID { get; set; }
        /// <summary>
        /// Returns null on success, otherwise an error text; each table is built from the list
        /// under its key, or set to null when the key is absent. A later check overwrites an
        /// earlier message, so with SPRACHESYS and TEXTBAUSTEINART both missing the TEXTBAUSTEINART
        /// message wins, and a missing CB_BASE sets no message. A null or empty dictionary leaves
        /// all three tables as they were.
        /// </summary>
        public string InitSysCodes(NullValueDictionary<string, List<SysCodeItem>> sysCodesDictionary)
        {
            string errorMessage = null;
            if (sysCodesDictionary == null || sysCodesDictionary.Count == 0)
            {
                errorMessage = "ProjectAndConfigurationModel.SysCodesDictionary not exist";
            }
            else
            {
                SysCodesSpracheSys = sysCodesDictionary.ContainsKey("SPRACHESYS") ? new SysCodes(sysCodesDictionary["SPRACHESYS"]) : null;

                if (SysCodesSpracheSys == null)
                {
                    errorMessage = "Language not exists";
                }

                SysCodesTEXTBAUSTEINART = sysCodesDictionary.ContainsKey("TEXTBAUSTEINART") ? new SysCodes(sysCodesDictionary["TEXTBAUSTEINART"]) : null;

                if (SysCodesTEXTBAUSTEINART == null)
                    errorMessage = "TextElementType not exists";

                SysCodesGroupCharacteristics = sysCodesDictionary.ContainsKey("CB_BASE") ? new SysCodes(sysCodesDictionary["CB_BASE"]) : null;
            }
            return errorMessage;
        }
    }
    /// <summary>
    /// Example, with the character sets holding the comparison signs: for "a&lt;1;yes;no" from j 0,
    /// ParseArgument1 yields "a" with j 1, ParseArgument2AndOperand yields "&lt;" and "1" with j 4,
    /// ParseIfCondition yields "yes" with j 8, and ParseElseCondition yields "no" with j 10.
    /// </summary>
    public static class ParseQueryConditionsHelperClass
    {
        /// <summary>
        /// Collects the text from j up to the next semicolon outside braces, so a nested "{a;b}"
        /// stays whole, and leaves j on that semicolon. Example: "X;{a;b};" from j 1 skips the ';',
        /// yields "{a;b}" and ends with j 7.
        /// </summary>
        public static void ParseElseCondition(string bed, ref string elseerg, ref int j)
        {
            elseerg = "";
            var entklammern = 0;
            // The length test runs first so bed[j] is never read past the end; j then lies beyond
            // the end and elseerg stays empty.
            if (bed.Length <= j || bed[j] == ';') j = j + 1;
            while (j < bed.Length && (entklammern > 0 || bed[j] != ';'))
            {
                elseerg += bed[j];
                if (bed[j] == '{') entklammern++;
                if (bed[j] == '}') entklammern--;
                j++;
            }
        }
        public static void ParseIfCondition(string bed, ref string iferg, ref int j)
        {
            iferg = "";
            var entklammern = 0;
            // IndexOf searches the whole string, so a semicolon at j is skipped only if it is the
            // first in bed; in the example above the first is at 3 while j is 4.
            if (bed.IndexOf(";") == j)
            {
                j = j + 1;
            }

            while (j < bed.Length && (entklammern > 0 || bed[j] != ';'))
            {
                iferg += bed[j];
                if (bed[j] == '{') entklammern++;
                if (bed[j] == '}') entklammern--;
                j++;
            }
            j = j + 1;
        }
        /// <summary>
        /// Acts only when the character at j is in LessGreaterEqualCondition: it becomes op, a
        /// second sign is added when a LessGreaterCondition sign is followed by an
        /// EqualGreaterCondition one, as in "&lt;=", then characters go into arg2 up to the next
        /// semicolon and j ends just past it. arg2 is appended to, not reset; otherwise nothing
        /// changes.
        /// </summary>
        public static void ParseArgument2AndOperand (string bed, ref string op, ref string arg2, ref int j, char[] LessGreaterEqualCondition, char[] LessGreaterCondition, char[] EqualGreaterCondition)
        {
            if (bed.Length - 1 >= j && LessGreaterEqualCondition.Contains(bed[j]))
            {
                op = bed[j].ToString();
                j = j + 1;
                if (LessGreaterCondition.Contains(bed[j - 1]) && EqualGreaterCondition.Contains(bed[j]))
                {
                    op += bed[j];
                    j = j + 1;
                }

                // An operator directly before ';' leaves arg2 untouched, since the do-while would
                // take the semicolon as its first character.
                if (bed[j] != ';')
                {
                    do
                    {
                        arg2 += bed[j];
                        j = j + 1;
                    } while (bed[j] != ';' && j <= RealTextControlStringLength(bed));
                }
                j = j + 1;
            }
        }
        /// <summary>
        /// Appends characters to arg1 from j until the next one is in
        /// LessGreaterEqualSemicolonCondition or j reaches RealTextControlStringLength; the first
        /// character is always taken because the test follows it. That length counts each
        /// Environment.NewLine as one character, so with such breaks reading can stop before bed
        /// ends.
        /// </summary>
        public static void ParseArgument1(string bed, ref string arg1, ref int j, char[] LessGreaterEqualSemicolonCondition)
        {
            do
            {
                arg1 += bed[j];
                j = j + 1;
            } while (j != RealTextControlStringLength(bed) && !LessGreaterEqualSemicolonCondition.Contains(bed[j]) && j <= RealTextControlStringLength(bed));
        }
        /// <summary>
        /// Violates a TextControl Server Bug: it counts a TextControl line break as only one character and differs from the WinForms Control where it counts as two.
        /// </summary>
        public static int RealTextControlStringLength (string value) => value.Replace(Environment.NewLine, "\n").Length;
    }
    /// <summary>
    /// Each setter returns early when the new value equals the stored one, so PropertyChanged fires
    /// only on a real change: Nullable.Equals treats two nulls as equal, string == compares
    /// contents, and object.Equals uses RegionProfile's own Equals if it overrides it.
    /// </summary>
    public class SetDescriptionHelperClass : System.ComponentModel.INotifyPropertyChanged
    {
        private RegionProfile _regionProfile;
        private string _remark;
        private string _language;
        private Guid? _templateId;
        private Guid? _setId;
        private Guid _id;

        public Guid Id
        {
            get { return _id; }
            set
            {
                if (value.Equals(_id)) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public Guid? SetId
        {
            get { return _setId; }
            set
            {
                if (Nullable.Equals(value, _setId)) return;
                _setId = value;
                OnPropertyChanged(nameof(SetId));
            }
        }

        public Guid? TemplateId
        {
            get { return _templateId; }
            set
            {
                if (Nullable.Equals(value, _templateId)) return;
                _templateId = value;
                OnPropertyChanged(nameof(TemplateId));
            }
        }

        public string Language
        {
            get { return _language; }
            set
            {
                if (value == _language) return;
                _language = value;
                OnPropertyChanged(nameof(Language));
            }
        }

        public string Remark
        {
            get { return _remark; }
            set
            {
                if (value == _remark) return;
                _remark = value; OnPropertyChanged(nameof(Remark));
            }
        }

        public RegionProfile RegionProfile
        {
            get { return _regionProfile; }
            set
            {
                if (Equals(value, _regionProfile)) return;
                _regionProfile = value;
                OnPropertyChanged(nameof(RegionProfile));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }


    }

    /// <summary>
    /// Plain holder of an original value, its changed text and byte form, a Flag and the focused
    /// query condition; nothing here keeps changedValue and changedValueByteArray in step.
    /// </summary>
    public class SubstituteQueryAndConditionTextControlClass
    {
        public string OriginValue { get; set; }
        public string changedValue { get; set; }
        public byte[] changedValueByteArray { get; set; }

        public int Flag { get; set; }
        public DocumentQueryConditionsClass FocusedQueryCondition { get; set; }
    }

    /// <summary>
    /// SetProperty from BindableBase backs the five state properties, while SysCodeItem is a plain
    /// auto-property and raises no change notice when replaced.
    /// </summary>
    public class SysCodeItemInfo : PrismCompatibility.BindableBase
    {
        private bool _marked;
        private bool _specialized;
        private int _count;
        private bool _referenced;
        private bool _isActive;

        public SysCodeItem SysCodeItem { get; set; }
        public bool Marked { get => _marked; set => SetProperty(ref _marked, value); }
        public bool Specialized { get => _specialized; set => SetProperty(ref _specialized, value); }
        public int Count { get => _count; set => SetProperty(ref _count, value); }
        public bool Referenced { get => _referenced; set => SetProperty(ref _referenced, value); }
        public bool IsActive { get => _isActive; set => SetProperty(ref _isActive, value); }
        public SysCodeItemInfo() { }
        public SysCodeItemInfo(SysCodeItem sysCodeItem)
        {
            SysCodeItem = sysCodeItem;
        }
    }

    public class Template
    {
        public Guid? Id { get; set; }
        public string Name { get; set; }
        public string Remark { get; set; }
        public string Language { get; set; }
        public RegionProfile Profile { get; set; }
    }

    /// <summary>
    /// Templates and TemplateInfos start as null, since neither an initializer nor a constructor
    /// creates them.
    /// </summary>
    public class TemplateSet
    {
        public Guid Id { get; set; }
        public Template Template { get; set; }
        public string Name { get; set; }
        public string Remark { get; set; }
        public string Language { get; set; }
        public bool MultipleHeadersAllowed { get; set; }
        public List<Template> Templates { get; set; }
        public List<TemplateSetEntry> TemplateInfos { get; set; }
        public RegionProfile RegionProfile { get; set; }
        public Guid? CreatorId { get; set; }
        public string CreatorName { get; set; }
        public DateTime? ChangeDate { get; set; }
        public bool Locking { get; set; }

        public bool Subsequent { get; set; }
    }

    public class TextMessage
    {
        public string Message { get; set; }

        /// <summary>
        /// Written only by the Millisecond setter and read by its getter; it is separate from the
        /// TimeOfDay auto-property, so setting TimeOfDay leaves Millisecond unchanged.
        /// </summary>
        private string timeOfDay;
        public string TimeOfDay { get; set; }

        public long TotalMillisecond { get; set; }

        public long CurrentEntryTimeInMillisecond { get; set; }

        public int ThreadNumber { get; set; }

        public bool IsErrorMessage
        {
            get
            {
                // A message of six or more characters starting with ERROR or WARNING counts, so
                // every warning is also an error; a message of exactly "ERROR" is too short to
                // match.
                return Message?.Length > 5 && (Message.Substring(0, 5) == "ERROR" || Message.StartsWith("WARNING", StringComparison.Ordinal));
            }
        }

        public bool IsWarningMessage
        {
            get { return Message?.Length > 5 && Message.StartsWith("WARNING", StringComparison.Ordinal); }
        }

        public int DetailDocumentGeneratorMessages { get; set; }

        /// <summary>
        /// Turns the stored time, read as hh, mm, ss and fff at fixed positions 0, 3, 6 and 9, into
        /// milliseconds as a string; null or empty gives "0". Example: "01:02:03.004" gives 3600000
        /// + 120000 + 3000 + 4 = "3723004". Shorter or non-numeric text makes Substring or
        /// Convert.ToInt32 throw.
        /// </summary>
        public string Millisecond
        {
            get
            {
                var hh = 0;
                var mm = 0;
                var ss = 0;
                var msec = 0;

                switch (timeOfDay)
                {
                    case null:
                        msec = 0;
                        break;
                    default:
                        {
                            if (!string.IsNullOrEmpty(timeOfDay))
                            {
                                hh = Convert.ToInt32(timeOfDay.Substring(0, 2));
                                mm = Convert.ToInt32(timeOfDay.Substring(3, 2));
                                ss = Convert.ToInt32(timeOfDay.Substring(6, 2));
                                msec = Convert.ToInt32(timeOfDay.Substring(9, 3));
                            }

                            break;
                        }
                }


                return (hh * 3600000 + mm * 60000 + ss * 1000 + msec).ToString();
            }

            set { timeOfDay = value; }
        }
    }

    /// <summary>
    /// The On methods raise their event with a ChangedTreeListViewEventArgs holding a property name
    /// and value, and do nothing without subscribers. The events are typed as plain EventHandler,
    /// so handlers must cast the EventArgs to read those values.
    /// </summary>
    public class TreeListViewCellPropertiesEventHandlerClass
    {

        [DataContract]
        public class ChangedTreeListViewEventArgs : EventArgs
        {
            [DataMember]
            public object PropertyValue { get; set; }

            [DataMember]
            public string PropertyName { get; set; }

            public ChangedTreeListViewEventArgs(object propertyValue, string propertyName)
            {
                PropertyValue = propertyValue;
                PropertyName = propertyName;
            }
        }

        public event EventHandler ChangedTreeListViewTableCellEvent;

        public void OnChangedTreeListViewTableCellEvent(ChangedTreeListViewEventArgs e)
        {
            ChangedTreeListViewTableCellEvent?.Invoke(this, e);
        }

        public event EventHandler ChangedTreeListViewTableRowEvent;
        public void OnChangedTreeListViewTableRowEvent(ChangedTreeListViewEventArgs e)
        {
            ChangedTreeListViewTableRowEvent?.Invoke(this, e);
        }
    }
}
