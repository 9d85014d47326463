using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport.Model;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
	public class DatatableObjectConverter
	{
		/// <summary>
		/// Erstellt aus den Datensätzen einer generischen Liste von EntF-Klassen eine DataTable
		/// </summary>
		/// <typeparam name="T">Klasse für Datensätze</typeparam>
		/// <param name="dataList">Liste von Klassenobjekten</param>
		/// <returns>DataTable mit Objekten in der angegebenen Liste</returns>
		public DataTable CreateDatatable<T>(IEnumerable<T> dataList)
		{
			// The table is named after the entity type, and CreateEntityListsFromDatatable looks
			// tables up by that same name.
			DataTable dt = new DataTable(typeof(T).Name);

			foreach (PropertyInfo DataField in typeof(T).GetProperties())
			{
				// Virtual getters are skipped because they stand for navigation properties, not
				// table columns; this filter must stay the same as the one in the row loop.
				if (DataField != null && DataField.GetGetMethod() != null && DataField.GetGetMethod().IsVirtual == false)
				{  //nur Felder verarbeiten, die auch als Feld in der Tabelle existieren

					// A DataColumn cannot have a Nullable type, so it takes the underlying type
					// and allows DBNull. For example, int? becomes an int column.
					if (FieldDataTypeHelper.IsNullable(DataField.PropertyType))
					{
						var column = new DataColumn(DataField.Name, Nullable.GetUnderlyingType(DataField.PropertyType)) { AllowDBNull = true };
						dt.Columns.Add(column);
					}
					else
					{
						dt.Columns.Add(DataField.Name, DataField.PropertyType);
					}
				}
			}

			foreach (T element in dataList)
			{
				DataRow newRow = dt.NewRow();

				foreach (PropertyInfo DataField in typeof(T).GetProperties())
				{
					if (DataField != null && DataField.GetGetMethod() != null && DataField.GetGetMethod().IsVirtual == false)
					{   //nur Felder verarbeiten, die auch als Feld in der Tabelle existieren

						// A null value is stored as DBNull.Value, which the reverse conversion
						// turns back into null.
						if (DataField.GetValue(element, null) == null)
						{
							newRow[DataField.Name] = DBNull.Value;
						}
						else
						{
							newRow[DataField.Name] = DataField.GetValue(element, null);
						}
					}
				}

				dt.Rows.Add(newRow);
			}

			return (dt);
		}

		/// <summary>
		/// Erzeugt eine Liste von Objekten des angegebenen Typs (EntFClass) aus einer DataTable
		/// </summary>
		/// <param name="dataTable">DataTable, deren Zeilen übertragen werden</param>
		/// <returns>Liste von Objekten des Types der DataTable</returns>
		public List<T> CreateObjectListFromDatatable<T>(DataTable dataTable)
		{
			// List Of Our EF Table Properties
			var propertyInfos = new List<PropertyInfo>();

			// List of our Entity Framework Table Model Coming From DataTable
			var objectlist = new List<T>();

			// A null table gives an empty list, not an exception.
			if (dataTable == null) return (new List<T>());

			foreach (PropertyInfo DataField in typeof(T).GetProperties())
			{
				if (DataField != null && DataField.GetGetMethod() != null && DataField.GetGetMethod().IsVirtual == false)
				{   //nur Felder verarbeiten, die auch als Feld in der Tabelle existieren
					propertyInfos.Add(DataField);
				}
			}

			foreach (DataRow row in dataTable.Rows)
			{
				// Create a new object of T class (EF Table)
				var obj = Activator.CreateInstance<T>();

				foreach (var propertyInfo in propertyInfos)
				{
					//Set value to properties 
					if (dataTable.Columns.Contains(propertyInfo.Name))
					{//nur Felder berücksichtigen die auch in der DataTable enthaten sind 
						propertyInfo.SetValue(obj, row[propertyInfo.Name] == DBNull.Value ? null : row[propertyInfo.Name]);
					}
				}

				objectlist.Add(obj);
			}
			return (objectlist);
		}

		/// <summary>
		/// Erstellt ein Objekt vom Typ ImportExportEntityLists, das die Datensätze einer Tabelle der DataBase (geladen als DataSet)
		/// als Liste von EntF-Objekten enthält
		/// </summary>
		/// <param name="dataSet">DataSet mit den Informationen zu den Datentabellen</param>
		/// <returns>Objekt vom Typ ImportExportEntityLists, das die Datensätze einer Tabelle der DataBase (geladen als DataSet)
		/// als Liste von EntF-Objekten enthält</returns>
		public ImportExportEntityLists CreateEntityListsFromDatatable(DataSet dataSet)
		{
			var importExportEntityLists = new ImportExportEntityLists();

			// Fills every List<> property from the table named after its element type; a missing
			// table becomes an empty list.
			foreach (PropertyInfo EntityFrameworkTableList in typeof(ImportExportEntityLists).GetProperties())
			{
				Type typeOfList = EntityFrameworkTableList.PropertyType;
				if (typeOfList.IsGenericType && typeOfList.GetGenericTypeDefinition() == typeof(List<>))
				{
					var listArgument = typeOfList.GetGenericArguments()[0];
					// The generic method is looked up by its name as a string, so renaming
					// CreateObjectListFromDatatable breaks this call at runtime.
					var neededList = typeof(DatatableObjectConverter).GetMethod("CreateObjectListFromDatatable")
																		.MakeGenericMethod(listArgument)
																		.Invoke(this, new object[] { dataSet.Tables[listArgument.Name] });

					EntityFrameworkTableList.SetValue(importExportEntityLists, Convert.ChangeType(neededList, EntityFrameworkTableList.PropertyType), null);
				}
			}

			return (importExportEntityLists);
		}
	}
}
