/*
 * Loads CSV rows into objects of type T, one per data row, handing each to the callback as soon as
 * it is filled. Both public readers get a grid of string lists from CsvFileReader.ReadAll and pass
 * it to ReadDataGrid, which treats the first row as column headers. A column map can rename a
 * header and convert its string value before it is stored into either a string dictionary or an
 * IModel.
 */
using System.Collections.Generic;
using Mono.Csv;
using System.Text;
using System;

public class CsvBaseLoader
{
		private static void ReadDataGrid<T>(List<List<string>> dataGrid, IDictionary<string, CsvColumn> columns, CsvItemHandler<T> itemHandler) where T : class
		{
				if (dataGrid == null || dataGrid.Count == 0)
				{
						Log.Error("dataGrid is empty!");
						return;
				}

				List<string> header = dataGrid[0];
				// The header row is removed from the caller's grid, so afterwards the grid holds
				// only data rows.
				dataGrid.RemoveAt(0);
				bool isDict = typeof(T) == typeof(Dictionary<string, string>);
				for (int i = 0; i < dataGrid.Count; ++i)
				{
						List<string> data = dataGrid[i];
						T item = Activator.CreateInstance<T>();
						for (int c = 0; c < data.Count; ++c)
						{
								// Each cell takes the header at the same index, so cells are
								// matched to columns purely by position.
								string name = header[c];
								object val = data[c];
								CsvColumn newColumn;
								if (columns.TryGetValue(name, out newColumn))
								{
										name = newColumn.name ?? name;
										// Transform receives the raw cell text; unmapped columns
										// keep the string unchanged.
										val = newColumn.Transform != null ? newColumn.Transform(val.ToString()) : val;
								}
								if (isDict)
								{
										(item as Dictionary<string, string>).Add(name, val.ToString());
								}
								else if (item is IModel)
								{
										(item as IModel).SetValueForKey(name, val);
								}
								else
								{
										Log.Error("Unsupported Model.", item);
								}
						}
						itemHandler(item);
				}
		}

		public void ReadCsvString<T>(string csvContent, IDictionary<string, CsvColumn> columns, CsvItemHandler<T> itemHandler) where T : class
		{
				List<List<string>> dataGrid = CsvFileReader.ReadAll(csvContent);
				ReadDataGrid(dataGrid, columns, itemHandler);
		}

		public void ReadCsv<T>(string csvFile, IDictionary<string, CsvColumn> columns, CsvItemHandler<T> itemHandler) where T : class
		{
				List<List<string>> dataGrid = CsvFileReader.ReadAll(csvFile, Encoding.UTF8);
				ReadDataGrid(dataGrid, columns, itemHandler);
		}
}
