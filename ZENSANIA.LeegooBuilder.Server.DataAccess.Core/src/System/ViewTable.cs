/*
 * Collects view tables and their columns with find-or-create lookups, so asking again for the same
 * names returns the same instance instead of adding a duplicate. A ViewTableColumn links a field
 * to a property, with their types and a BreadCrumb path. ViewTable keeps its columns in a private
 * list, and ViewTablesDetails keeps the tables plus a flat AllColumns list that is filled only
 * through AddToAllColumns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class ViewTableColumn
    {
        public string FieldName { get; set; }
        public Type FieldType { get; set; }
        public string PropertyName { get; set; }
        public Type PropertyType { get; set; }
        public string BreadCrumb { get; set; }

        /// <summary>
        /// The owner is fixed at construction and cannot be changed afterwards.
        /// </summary>
        public ViewTable ViewTable { get; private set; }

        public ViewTableColumn(ViewTable owner)
        {
            ViewTable = owner;
        }

        public override string ToString()
        {
            return PropertyName + " (" +FieldName +")";
        }
    }

    public class ViewTable
    {
        public ViewTable()
        {
            ViewTableColumns = new List<ViewTableColumn>();
        }

        public override string ToString()
        {
            return ClassName ?? "";
        }
        List<ViewTableColumn> ViewTableColumns { get; set; }

        public string ClassName { get; set; }

        public ViewTableColumn GetColumn(string propertyName, ViewTable viewTable, string fieldName)
        {
            // A column matches only when both FieldName and PropertyName are equal to the
            // arguments; a null name on a stored column never matches.
            ViewTableColumn foundColumn = ViewTableColumns.FirstOrDefault(item => (item.FieldName?.Equals(fieldName) ?? false) && (item.PropertyName?.Equals(propertyName) ?? false));

            if (foundColumn == null)
            {
                // The new column's owner is the viewTable argument, not necessarily this table.
                foundColumn = new ViewTableColumn(viewTable) { PropertyName = propertyName, FieldName = fieldName };

                ViewTableColumns.Add(foundColumn);
            }
            return foundColumn;
        }
    }

    public class ViewTablesDetails
    {
        public ViewTablesDetails()
        {
            ViewTables = new List<ViewTable>();
            AllColumns = new List<ViewTableColumn>();
        }
        public List<ViewTable> ViewTables { get; set; }

        public string ClassName { get; set; }

        public string TableName { get; set; }

        public List<ViewTableColumn> AllColumns { get; set; }
        
        public ViewTable GetTable(string className)
        {
            // The class name is compared case-sensitively; a missing table is created and added to
            // the list.
            ViewTable foundTable = ViewTables.FirstOrDefault(item => item.ClassName.Equals(className));

            if (foundTable == null)
            {
                foundTable = new ViewTable() { ClassName = className };

                ViewTables.Add(foundTable);
            }

            return foundTable;
        }


        public void AddToAllColumns(ViewTableColumn column)
        {
            AllColumns.Add(column);
        }

        public ViewTableColumn FindColumnByPropertyName (string propertyName)
        {
            // The argument is compared with each column's BreadCrumb, not with its PropertyName.
            // Only columns added through AddToAllColumns are searched.
            return AllColumns.FirstOrDefault(item => item.BreadCrumb.Equals(propertyName));
        }

    }
}
