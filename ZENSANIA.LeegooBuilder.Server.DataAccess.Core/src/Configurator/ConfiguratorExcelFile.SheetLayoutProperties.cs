/*
 * Holds the column values of a ConfiguratorExcelFile record as serializable properties, each
 * mapped to a column by DatabaseFieldMapping; the mapped string properties also declare a
 * DatabaseFieldSize. Every setter except the key's runs the same sequence against the change
 * tracker: return if the value is unchanged, send the changing notification, record the old value,
 * store the new one, then send the changed notification. ExcelFilesID, the primary key, records no
 * original value and refuses a new value while tracking is on, unless the object is in the Added
 * state. CreatorName and ModifierName are data members with no column mapping.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    #region Entities

    #region Container

    public partial class ConfiguratorExcelFile : IObjectWithChangeTracker, INotifyPropertyChanged, IControlFields, IBusinessObject, IChecksumProtected
    {

        #region Properties

        #region Get/Set Values

        /// <summary>
        /// This is the only setter here that never calls RecordOriginalValue, so the tracker keeps
        /// no previous key. A new key can be written only while ChangeTracker.ChangeTrackingEnabled
        /// is false or ChangeTracker.State is Added.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_EXCELFILES_ID", IsPrimaryKey = true)]
        public global::System.Guid ExcelFilesID
        {
            get { return this._ExcelFilesID; }
            set
            {
                // The changing notification goes out before the key check. If the check then
                // throws, listeners have already been told about a change that never happens, and
                // the field keeps its old value.
                if (this._ExcelFilesID != value)
                {
                    this.SendPropertyChanging("ExcelFilesID");
                    // Tracing the cases: with tracking off, the key is written in any state. With
                    // tracking on and the state Added, it is written. With tracking on and any
                    // other state, such as Modified, an InvalidOperationException is thrown.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ExcelFilesID' is part of the object's key and" +
                            " cannot be changed. Changes to key properties can only be made when the object is not being" +
                            " tracked or is in the Added state.");
                    }
                    this._ExcelFilesID = value;
                    // The changed notification follows the write, so handlers that read
                    // ExcelFilesID see the new key.
                    this.SendPropertyChanged("ExcelFilesID");
                }
            }
        }
        /// <summary>
        /// The nullable comparison treats two nulls as equal. Assigning null to an already null
        /// ConfiguratorID therefore raises nothing, while going from null to a Guid or back counts
        /// as a change.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_CONFIGURATOR_ID")]
        public global::System.Nullable<global::System.Guid> ConfiguratorID
        {
            get { return this._ConfiguratorID; }
            set
            {
                if (this._ConfiguratorID != value)
                {
                    this.SendPropertyChanging("ConfiguratorID");
                    // The old field value is handed to RecordOriginalValue before the assignment.
                    // Moving this call below the next line would record the new value instead.
                    this.ChangeTracker.RecordOriginalValue("ConfiguratorID", this._ConfiguratorID);
                    this._ConfiguratorID = value;
                    this.SendPropertyChanged("ConfiguratorID");
                }
            }
        }
        /// <summary>
        /// PartNumber declares a size of 25, PBR and ListPriceCell a size of 4, and ExportStartCol
        /// a size of 2. None of these sizes is checked by the setters, so a longer string is stored
        /// and tracked as given.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PARTNR")]
        [DatabaseFieldSize(25)]
        public global::System.String PartNumber
        {
            get { return this._PartNumber; }
            set
            {
                // String inequality compares content, so assigning an equal string does nothing:
                // setting PartNumber to the same text twice raises the notifications only once.
                // Null and an empty string are unequal, so switching between them counts as a
                // change.
                if (this._PartNumber != value)
                {
                    this.SendPropertyChanging("PartNumber");
                    this.ChangeTracker.RecordOriginalValue("PartNumber", this._PartNumber);
                    this._PartNumber = value;
                    this.SendPropertyChanged("PartNumber");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXCELFILENAME")]
        [DatabaseFieldSize(100)]
        public global::System.String FileName
        {
            get { return this._FileName; }
            set
            {
                if (this._FileName != value)
                {
                    this.SendPropertyChanging("FileName");
                    this.ChangeTracker.RecordOriginalValue("FileName", this._FileName);
                    this._FileName = value;
                    this.SendPropertyChanged("FileName");
                }
            }
        }
        /// <summary>
        /// Arrays compare by reference. Assigning a different array with identical bytes therefore
        /// counts as a change and is recorded, while editing the bytes of the current array in
        /// place never reaches this setter and raises nothing.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXCELFILE")]
        public global::System.Byte[] FileContent
        {
            get { return this._FileContent; }
            set
            {
                if (this._FileContent != value)
                {
                    this.SendPropertyChanging("FileContent");
                    this.ChangeTracker.RecordOriginalValue("FileContent", this._FileContent);
                    this._FileContent = value;
                    this.SendPropertyChanged("FileContent");
                }
            }
        }
        /// <summary>
        /// Prefix follows the nullable pattern. Changing 3 to null is a change, and 3 is passed to
        /// RecordOriginalValue as the old value.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PREFIX")]
        public global::System.Nullable<global::System.Int32> Prefix
        {
            get { return this._Prefix; }
            set
            {
                if (this._Prefix != value)
                {
                    this.SendPropertyChanging("Prefix");
                    this.ChangeTracker.RecordOriginalValue("Prefix", this._Prefix);
                    this._Prefix = value;
                    this.SendPropertyChanged("Prefix");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "PBR")]
        [DatabaseFieldSize(4)]
        public global::System.String PBR
        {
            get { return this._PBR; }
            set
            {
                if (this._PBR != value)
                {
                    this.SendPropertyChanging("PBR");
                    this.ChangeTracker.RecordOriginalValue("PBR", this._PBR);
                    this._PBR = value;
                    this.SendPropertyChanged("PBR");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "LIST_PRICE_CELL")]
        [DatabaseFieldSize(4)]
        public global::System.String ListPriceCell
        {
            get { return this._ListPriceCell; }
            set
            {
                if (this._ListPriceCell != value)
                {
                    this.SendPropertyChanging("ListPriceCell");
                    this.ChangeTracker.RecordOriginalValue("ListPriceCell", this._ListPriceCell);
                    this._ListPriceCell = value;
                    this.SendPropertyChanged("ListPriceCell");
                }
            }
        }
        /// <summary>
        /// ImportMaxRows and ExportMaxRows are independent nullable ints. Null and 0 are different
        /// values here, so moving between them is tracked as a change.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "IMPORT_MAX_ROWS")]
        public global::System.Nullable<global::System.Int32> ImportMaxRows
        {
            get { return this._ImportMaxRows; }
            set
            {
                if (this._ImportMaxRows != value)
                {
                    this.SendPropertyChanging("ImportMaxRows");
                    this.ChangeTracker.RecordOriginalValue("ImportMaxRows", this._ImportMaxRows);
                    this._ImportMaxRows = value;
                    this.SendPropertyChanged("ImportMaxRows");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXPORT_MAX_ROWS")]
        public global::System.Nullable<global::System.Int32> ExportMaxRows
        {
            get { return this._ExportMaxRows; }
            set
            {
                if (this._ExportMaxRows != value)
                {
                    this.SendPropertyChanging("ExportMaxRows");
                    this.ChangeTracker.RecordOriginalValue("ExportMaxRows", this._ExportMaxRows);
                    this._ExportMaxRows = value;
                    this.SendPropertyChanged("ExportMaxRows");
                }
            }
        }
        /// <summary>
        /// Each setter writes only its own field. Values that belong together, such as
        /// TemplateSheetPos1 and TemplateSheetNo, or StartRow and ExportStartCol, are not checked
        /// against each other here.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "TEMPLATE_SHEET_POS1")]
        public global::System.Nullable<global::System.Int32> TemplateSheetPos1
        {
            get { return this._TemplateSheetPos1; }
            set
            {
                if (this._TemplateSheetPos1 != value)
                {
                    this.SendPropertyChanging("TemplateSheetPos1");
                    this.ChangeTracker.RecordOriginalValue("TemplateSheetPos1", this._TemplateSheetPos1);
                    this._TemplateSheetPos1 = value;
                    this.SendPropertyChanged("TemplateSheetPos1");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "TEMPLATE_SHEET_NO")]
        public global::System.Nullable<global::System.Int32> TemplateSheetNo
        {
            get { return this._TemplateSheetNo; }
            set
            {
                if (this._TemplateSheetNo != value)
                {
                    this.SendPropertyChanging("TemplateSheetNo");
                    this.ChangeTracker.RecordOriginalValue("TemplateSheetNo", this._TemplateSheetNo);
                    this._TemplateSheetNo = value;
                    this.SendPropertyChanged("TemplateSheetNo");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "START_ROW")]
        public global::System.Nullable<global::System.Int32> StartRow
        {
            get { return this._StartRow; }
            set
            {
                if (this._StartRow != value)
                {
                    this.SendPropertyChanging("StartRow");
                    this.ChangeTracker.RecordOriginalValue("StartRow", this._StartRow);
                    this._StartRow = value;
                    this.SendPropertyChanged("StartRow");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXPORT_STARTCOL")]
        [DatabaseFieldSize(2)]
        public global::System.String ExportStartCol
        {
            get { return this._ExportStartCol; }
            set
            {
                if (this._ExportStartCol != value)
                {
                    this.SendPropertyChanging("ExportStartCol");
                    this.ChangeTracker.RecordOriginalValue("ExportStartCol", this._ExportStartCol);
                    this._ExportStartCol = value;
                    this.SendPropertyChanged("ExportStartCol");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "ANZAHLCOL")]
        public global::System.Nullable<global::System.Int32> NumberCol
        {
            get { return this._NumberCol; }
            set
            {
                if (this._NumberCol != value)
                {
                    this.SendPropertyChanging("NumberCol");
                    this.ChangeTracker.RecordOriginalValue("NumberCol", this._NumberCol);
                    this._NumberCol = value;
                    this.SendPropertyChanged("NumberCol");
                }
            }
        }
        /// <summary>
        /// PartNumRepeat has no range check, so zero or negative values are stored and tracked as
        /// given.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "PARTNR_REPEAT")]
        public global::System.Nullable<global::System.Int32> PartNumRepeat
        {
            get { return this._PartNumRepeat; }
            set
            {
                if (this._PartNumRepeat != value)
                {
                    this.SendPropertyChanging("PartNumRepeat");
                    this.ChangeTracker.RecordOriginalValue("PartNumRepeat", this._PartNumRepeat);
                    this._PartNumRepeat = value;
                    this.SendPropertyChanged("PartNumRepeat");
                }
            }
        }
        /// <summary>
        /// Checksum fulfils the Checksum member of IChecksumProtected, which this class implements.
        /// Its setter runs the same tracked sequence as any other column and does not compute
        /// anything.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHECKSUM")]
        [DatabaseFieldSize(145)]
        public global::System.String Checksum
        {
            get { return this._Checksum; }
            set
            {
                if (this._Checksum != value)
                {
                    this.SendPropertyChanging("Checksum");
                    this.ChangeTracker.RecordOriginalValue("Checksum", this._Checksum);
                    this._Checksum = value;
                    this.SendPropertyChanged("Checksum");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "INTERFACE_NAME")]
        [DatabaseFieldSize(32)]
        public global::System.String InterfaceName
        {
            get { return this._InterfaceName; }
            set
            {
                if (this._InterfaceName != value)
                {
                    this.SendPropertyChanging("InterfaceName");
                    this.ChangeTracker.RecordOriginalValue("InterfaceName", this._InterfaceName);
                    this._InterfaceName = value;
                    this.SendPropertyChanged("InterfaceName");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "EXCELVERSION_NO")]
        [DatabaseFieldSize(50)]
        public global::System.String ExcelVersionNo
        {
            get { return this._ExcelVersionNo; }
            set
            {
                if (this._ExcelVersionNo != value)
                {
                    this.SendPropertyChanging("ExcelVersionNo");
                    this.ChangeTracker.RecordOriginalValue("ExcelVersionNo", this._ExcelVersionNo);
                    this._ExcelVersionNo = value;
                    this.SendPropertyChanged("ExcelVersionNo");
                }
            }
        }
        /// <summary>
        /// The REC_ and CHG_ date and user properties change only when they are assigned, since
        /// nothing in these setters fills them in. After an edit, ModifyDate and Modifier keep
        /// their previous values unless the caller also sets them.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get { return this._CreateDate; }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
        /// <summary>
        /// DateTime equality compares ticks and ignores Kind. Assigning the same tick count with a
        /// different Kind is treated as unchanged, and the stored value keeps its old Kind.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get { return this._ModifyDate; }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
        /// <summary>
        /// Creator and Modifier hold Guids for REC_USER and CHG_USER, while CreatorName and
        /// ModifierName hold strings. These setters do not keep a Guid and its name in step.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get { return this._Creator; }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get { return this._Modifier; }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        /// <summary>
        /// Unlike the members above it, CreatorName has no DatabaseFieldMapping. It is still a data
        /// member, and its setter still records the old value and sends both notifications;
        /// ModifierName below follows the same pattern.
        /// </summary>
        [DataMember]
        public String CreatorName
        {
            get { return this._CreatorName; }
            set
            {
                if (this._CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }
        [DataMember]
        public String ModifierName
        {
            get { return this._ModifierName; }
            set
            {
                if (this._ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_EXCELTYPE")]
        [DatabaseFieldSize(50)]
        public global::System.String ExcelType
        {
            get { return this._ExcelType; }
            set
            {
                if (this._ExcelType != value)
                {
                    this.SendPropertyChanging("ExcelType");
                    this.ChangeTracker.RecordOriginalValue("ExcelType", this._ExcelType);
                    this._ExcelType = value;
                    this.SendPropertyChanged("ExcelType");
                }
            }
        }
        #endregion

        #region Navigation properties

        #endregion

        #endregion
    }
    #endregion
    #endregion
}
