using System.Runtime.Serialization;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(SqlTable))]
    public class SqlTables : List<SqlTable>
    {
    }

    /// <summary>
    /// Models a database table.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(SqlColumns))]
    [KnownType(typeof(SqlPrimaryKeys))]
    [KnownType(typeof(SqlForeignKeys))]
    [KnownType(typeof(SqlIndexes))]
    public class SqlTable
    {
        #region constructors

        /// <summary>Creates a new instance of the <see cref="SqlTable"/> class.</summary>
        public SqlTable()
        {
            // This constructor leaves Name and all child lists null; it exists for
            // deserialization, and callers building a table by hand should use SqlTable(string).
            Ignore = false;
        }

        #endregion

        #region ToString

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{Name} ({Columns.Count} columns)";
        }

        #endregion

        /// <summary>
        /// Gets or sets a value indicating whether this table is ignored.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this table is ignored; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool Ignore { get; set; }

        #region opcodes

        /// <summary>
        /// Gets or sets the name of the table.
        /// </summary>
        /// <value>
        /// Table name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the columns.
        /// </summary>
        /// <value>
        /// List of columns.
        /// </value>
        [DataMember]
        public SqlColumns Columns { get; set; }

        /// <summary>
        /// Gets or sets the primary keys.
        /// </summary>
        /// <value>
        /// List of primary keys.
        /// </value>
        [DataMember]
        public SqlPrimaryKeys PrimaryKeys { get; set; }

        /// <summary>
        /// Gets or sets the foreign keys.
        /// </summary>
        /// <value>
        /// List of foreign keys.
        /// </value>
        [DataMember]
        public SqlForeignKeys ForeignKeys { get; set; }

        /// <summary>
        /// Gets or sets the indexes.
        /// </summary>
        /// <value>
        /// List of indexes.
        /// </value>
        [DataMember]
        public SqlIndexes Indexes { get; set; }

        /// <summary>Creates a new instance of the <see cref="SqlTable"/> class.</summary>
        /// <param name="name">Table name.</param>
        public SqlTable(string name)
        {
            // Every child list starts empty so ToString and the structure hash can walk them
            // without null checks.
            Name = name;
            Columns = new SqlColumns();
            PrimaryKeys = new SqlPrimaryKeys();
            ForeignKeys = new SqlForeignKeys();
            Indexes = new SqlIndexes();
        }

        #endregion
    }

    /// <summary>
    /// Models a collection of sql columns.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlColumns : List<SqlColumn>
    { }

    /// <summary>
    /// Models a single database columns
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlColumn
    {
        #region constructors

        /// <summary>Creates a new instance of the <see cref="SqlColumn"/> class.</summary>
        public SqlColumn()
        { }

        #endregion

        #region ToString

        /// <inheritdoc />
        public override string ToString()
        {
            return Name + " (data type: " + DataType + ")";
        }

        #endregion

        #region opcodes

        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        /// <value>
        /// Column name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the default.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        [DataMember]
        public string Default { get; set; }

        /// <summary>
        /// Gets the default value without brackets.
        /// </summary>
        /// <value>
        /// The default value without brackets.
        /// </value>
        public string DefaultWithoutBrackets
        {
            get
            {
                if (!string.IsNullOrEmpty(Default))
                {
                    // Strips one character from each end, e.g. "(0)" becomes "0" and "((1))"
                    // becomes "(1)"; a one-character Default throws, since after the first Remove
                    // the string is empty.
                    return Default.Remove(Default.Length - 1, 1).Remove(0, 1);
                }
                // Null and empty Default both yield null.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is nullable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is nullable; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsNullable { get; set; }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// Type of the data.
        /// </value>
        [DataMember]
        public string DataType { get; set; }

        /// <summary>
        /// Gets or sets the maximum length of the character.
        /// </summary>
        /// <value>
        /// The maximum length of the character.
        /// </value>
        [DataMember]
        public int CharacterMaximumLength { get; set; }

        /// <summary>
        /// Gets the name of the data type.
        /// </summary>
        /// <value>
        /// Name of the data type.
        /// </value>
        [DataMember]
        public string DataTypeCreationString
        {
            get
            {
                // DataType must be set; a null DataType throws here.
                var dataType = DataType.ToLower();
                if (dataType == "nchar" || dataType == "nvarchar" || dataType == "varchar" || dataType == "varbinary" || dataType == "char")
                {
                    // A maximum length of -1 is rendered as max, e.g. nvarchar with -1 gives
                    // "[nvarchar](max)" and varchar with 50 gives "[varchar](50)".
                    var maxLength = CharacterMaximumLength == -1 ? "max" : CharacterMaximumLength.ToString();
                    // The original DataType casing is kept in the output; only the comparison is
                    // lower-cased.
                    return $"[{DataType}]({maxLength})";
                }
                return "[" + DataType + "]";
            }
        }

        /// <summary>
        /// Returns the maximum lenght of a sql character data type column.
        /// </summary>
        /// <param name="length">Max. lenght of the data type</param>
        /// <returns>True if the column data type has restricted data length, otherwise false</returns>
        public bool HasMaximumLength(out int length)
        {
            // Unlike DataTypeCreationString, varbinary is not in this list, and the comparison
            // here is case-sensitive.
            var dataTypes = new List<string>();
            dataTypes.Add("nchar");
            dataTypes.Add("nvarchar");
            dataTypes.Add("varchar");
            dataTypes.Add("char");
            // The length is handed out even when the method returns false, so callers should read
            // it only on true.
            length = CharacterMaximumLength;
            return dataTypes.Contains(DataType);
        }

        /// <summary>
        /// Gets or sets the numeric precision.
        /// </summary>
        /// <value>
        /// The numeric precision.
        /// </value>
        [DataMember]
        public int NumericPrecision { get; set; }

        /// <summary>
        /// Gets or sets the numeric scale.
        /// </summary>
        /// <value>
        /// The numeric scale.
        /// </value>
        [DataMember]
        public int NumericScale { get; set; }

        #endregion
    }

    /// <summary>
    /// Models a collection of SQL primary keys.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlPrimaryKeys : List<SqlColumn>
    { }

    /// <summary>
    /// Models a collection of SQL foreign keys.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlForeignKeys : List<SqlForeignKey>
    { }

    /// <summary>
    /// Models a SQL foreign key.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlForeignKey
    {
        #region ToString

        /// <inheritdoc />
        public override string ToString()
        {
            // Formats through SqlTable.ToString and SqlColumn.ToString, so a null Table makes the
            // Columns.Count lookup throw only if Table is set with null Columns.
            return $"{Name} ({ReferencedColumn} -> {Table}.{Column})";
        }

        #endregion

        #region opcodes

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the table.
        /// </summary>
        /// <value>
        /// The table.
        /// </value>
        [DataMember]
        public SqlTable Table { get; set; }

        /// <summary>
        /// Gets or sets the referenced table.
        /// </summary>
        /// <value>
        /// The referenced table.
        /// </value>
        [DataMember]
        public SqlTable ReferencedTable { get; set; }

        /// <summary>
        /// Gets or sets the column.
        /// </summary>
        /// <value>
        /// The column.
        /// </value>
        [DataMember]
        public SqlColumn Column { get; set; }

        /// <summary>
        /// Gets or sets the referenced column.
        /// </summary>
        /// <value>
        /// The referenced column.
        /// </value>
        [DataMember]
        public SqlColumn ReferencedColumn { get; set; }

        /// <summary>
        /// Gets or sets the delete referential action.
        /// </summary>
        /// <value>
        /// The delete referential action.
        /// </value>
        [DataMember]
        public DeleteReferentialAction DeleteReferentialAction { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this key is nullable.
        /// </summary>
        /// <value>
        /// The is nullable.
        /// </value>
        [DataMember]
        public bool IsNullable { get; set; }
        #endregion
    }

    /// <summary>
    /// Models a colection of sql indices
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlIndexes : List<SqlIndex>
    {
        /// <summary>
        /// Hides List.Add so a caller can build and keep the index in one expression; calls through
        /// a List&lt;SqlIndex&gt; reference reach the base method instead.
        /// </summary>
        public SqlIndex Add(SqlIndex index)
        {
            base.Add(index);
            return index;
        }
    }

    /// <summary>
    /// Models a collection of sql keys
    /// </summary>
    [Serializable]
    [DataContract]
    public class Keys : List<Key>
    { }

    /// <summary>
    /// Models a single sql index key
    /// </summary>
    [Serializable]
    [DataContract]
    public class Key
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this key is descending.
        /// </summary>
        /// <value>
        /// The descending.
        /// </value>
        [DataMember]
        public bool IsDescending { get; set; }
    }

    /// <summary>
    /// Models a database index.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SqlIndex
    {
        #region ToString

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{Name} ({Keys.Count} keys)";
        }

        #endregion

        #region opcodes

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is unique.
        /// </summary>
        /// <value>
        /// The is unique.
        /// </value>
        [DataMember]
        public bool IsUnique { get; set; }

        /// <summary>
        /// Gets or sets the type of the index.
        /// </summary>
        /// <value>
        /// The type of the index.
        /// </value>
        [DataMember]
        public IndexType IndexType { get; set; }

        /// <summary>
        /// Gets or sets the filter definition.
        /// </summary>
        /// <value>
        /// The filter definition.
        /// </value>
        [DataMember]
        public string FilterDefinition { get; set; }

        /// <summary>
        /// Gets or sets the keys.
        /// </summary>
        /// <value>
        /// The keys.
        /// </value>
        [DataMember]
        public Keys Keys { get; set; }

        #endregion

        #region SqlIndex

        /// <summary>
        /// Creates a new instance of the <see cref="SqlIndex" /> class.
        /// </summary>
        public SqlIndex()
        {
            Keys = new Keys();
        }

        #endregion
    }
}
