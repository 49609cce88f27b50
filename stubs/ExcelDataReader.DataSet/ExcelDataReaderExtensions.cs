// Replacement for the package ExcelDataReader.DataSet, which no registry here serves: the AsDataSet
// extension and its configuration, as the import engine (001_EvvaFen ElravikImp10, P10_Excel) calls them.
using System;
using System.Collections.Generic;
using System.Data;

namespace ExcelDataReader
{
    /// <summary>How AsDataSet builds its tables.</summary>
    public class ExcelDataSetConfiguration
    {
        /// <summary>When true, each column gets the type its values share (else object).</summary>
        public bool UseColumnDataType { get; set; } = true;
    }

    public static class ExcelDataReaderExtensions
    {
        /// <summary>
        /// Reads every sheet from the first into a DataTable named after the sheet, with columns
        /// Column0, Column1, ... (as many as the sheet's first row has fields) and one row per sheet
        /// row; empty cells are DBNull. Empty rows between filled ones are kept as empty rows,
        /// empty rows after the last filled one are left out. The rows come back accepted.
        /// </summary>
        public static DataSet AsDataSet(this IExcelDataReader reader, ExcelDataSetConfiguration configuration = null)
        {
            configuration = configuration ?? new ExcelDataSetConfiguration();
            reader.Reset();
            DataSet result = new DataSet();
            do
            {
                List<object[]> rows = new List<object[]>();
                int width = -1;
                int emptyRows = 0;
                while (reader.Read())
                {
                    if (width < 0)
                    {
                        width = reader.FieldCount;
                    }

                    object[] values = new object[width];
                    bool empty = true;
                    for (int i = 0; i < width; i++)
                    {
                        object value = i < reader.FieldCount ? reader.GetValue(i) : null;
                        empty = empty && value == null;
                        values[i] = value ?? DBNull.Value;
                    }

                    if (empty)
                    {
                        emptyRows++;
                        continue;
                    }

                    for (; emptyRows > 0; emptyRows--)
                    {
                        object[] blank = new object[width];
                        for (int i = 0; i < width; i++)
                        {
                            blank[i] = DBNull.Value;
                        }
                        rows.Add(blank);
                    }
                    rows.Add(values);
                }

                DataTable table = new DataTable(reader.Name);
                for (int i = 0; i < width; i++)
                {
                    table.Columns.Add("Column" + i, configuration.UseColumnDataType ? CommonType(rows, i) : typeof(object));
                }

                foreach (object[] values in rows)
                {
                    table.Rows.Add(values);
                }

                result.Tables.Add(table);
            }
            while (reader.NextResult());

            result.AcceptChanges();
            reader.Reset();
            return result;
        }

        private static Type CommonType(List<object[]> rows, int column)
        {
            Type type = null;
            foreach (object[] values in rows)
            {
                if (column >= values.Length || values[column] == DBNull.Value)
                {
                    continue;
                }

                Type valueType = values[column].GetType();
                if (type == null)
                {
                    type = valueType;
                }
                else if (type != valueType)
                {
                    return typeof(object);
                }
            }

            return type ?? typeof(object);
        }
    }
}
