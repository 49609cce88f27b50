/*
 * Reads one sheet of an .xlsx or .xls workbook into a DataTable through ExcelDataReader and
 * reshapes it by a settings table: rows up to the header line are dropped, only the listed columns
 * are kept, and the kept columns are renamed, or padded with new empty ones, from the settings
 * rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;

using ExcelDataReader;

namespace EvvaFen.Import
{
    class P10_Excel
    {
        //https://github.com/ExcelDataReader/ExcelDataReader

        public static DataTable ImportExcel(string strInputFilePath, int intHeaderInLine, DataTable dtColumnsSettings, string excelSheetNr)
        {

            int intExcelSheetNr = 0;
            // The sheet number comes as 1-based text and becomes a 0-based index; non-numeric text
            // and values of zero or less all end in the same "not correct" exception, because the
            // catch also replaces the one thrown inside the try.
            try
            {
                if (Convert.ToInt32(excelSheetNr) > 0)
                {
                    intExcelSheetNr = Convert.ToInt32(excelSheetNr) - 1;
                }
                else
                {
                    throw new Exception("ExcelSheetNr is not correct!");
                }
            }
            catch
            {
                throw new Exception("ExcelSheetNr is not correct!");
            }


            DataSet dataSet = new DataSet();

            FileStream stream = File.Open(strInputFilePath, FileMode.Open, FileAccess.Read);

            string strFileNameExtension = Path.GetExtension(strInputFilePath);

            ExcelDataSetConfiguration config = new ExcelDataSetConfiguration()
            {
                UseColumnDataType = false// Gets or sets a value indicating whether to set the DataColumn.DataType property in a second pass.
            };

            

            // The extension is compared in lower case, so ".XLSX" and ".xlsx" are read alike.
            strFileNameExtension = strFileNameExtension.ToLowerInvariant();
            // Any extension other than .xlsx or .xls leaves the data set with no tables, so the
            // sheet check below throws.
            if (strFileNameExtension == ".xlsx")
            {
                IExcelDataReader excelReader = ExcelReaderFactory.CreateOpenXmlReader(stream);
                dataSet = excelReader.AsDataSet(config);
                excelReader.Close();
            }
            else if (strFileNameExtension == ".xls")
            {
                IExcelDataReader excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                dataSet = excelReader.AsDataSet(config);
                excelReader.Close();
                
            }

            //If there is no Excel "sheet" or the defined counter number 
            if (dataSet.Tables.Count < intExcelSheetNr+1)
            {
                throw new Exception("ExcelSheetNr do not exist!");
            }

            int i = 1;
            foreach (DataColumn column in dataSet.Tables[intExcelSheetNr].Columns)
            {
                // Unique placeholder names carrying the 1-based position keep the later renames
                // from colliding with a default name that another column still holds.
                column.ColumnName = "^$^$^$^$^$^$^$^$^$^$^$^$^$^$[" + i.ToString() + "]";
                i++;
            }


            i = dataSet.Tables[intExcelSheetNr].Rows.Count - 1;
            // Every row whose index is below intHeaderInLine is marked deleted and AcceptChanges
            // removes them: with 2, rows 0 and 1 go. Zero or less keeps all rows.
            if (intHeaderInLine > 0)
            {
                for (; i >= 0; i--)
                {
                    if (i < intHeaderInLine)
                    {
                        dataSet.Tables[intExcelSheetNr].Rows[i].Delete();
                    }
                }
                dataSet.Tables[intExcelSheetNr].AcceptChanges();
            }

            List<int> columnNumbers = new List<int>();
            i = 0;
            //Create new table with the right order of columns
            foreach (DataRow dr in dtColumnsSettings.Rows)
            {
                columnNumbers.Add(Convert.ToInt32(dr["ColumnSetting1"]) - 1);
            }

            // Columns are removed from the right so each RemoveAt leaves the indices still to be
            // checked in place.
            i = dataSet.Tables[intExcelSheetNr].Columns.Count - 1;
            for (; i >= 0; i--)
            {
                //If columnNumber is not in the list then delete it
                if (!columnNumbers.Contains(i))
                {
                    dataSet.Tables[intExcelSheetNr].Columns.RemoveAt(i);
                }
            }

            i = 0;
            foreach (DataRow dr in dtColumnsSettings.Rows)
            {
                string strColumnName = dr["ColumnSetting2"].ToString().Trim(); 

                // Names go by position: the n-th settings row names the n-th surviving column from
                // the left, and settings rows beyond the surviving columns add a new empty string
                // column.
                if(i > dataSet.Tables[intExcelSheetNr].Columns.Count-1)
                {
                    dataSet.Tables[intExcelSheetNr].Columns.Add(strColumnName, typeof(string));
                }
                else
                {
                    dataSet.Tables[intExcelSheetNr].Columns[i].ColumnName = strColumnName;
                }
                i++;
            }            

            return dataSet.Tables[intExcelSheetNr];
        }

    }
}
