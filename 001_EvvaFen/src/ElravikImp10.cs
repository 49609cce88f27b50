/*
 * Turns a text settings script into a DataTable. The script carries header keys such as Name:,
 * ImportVersion:1.0, Type:, Delimiter:, Wrapper:, HeaderInLine:, Encoding= and ConnectionString:,
 * plus bracketed column rows like [1][Ref][Trim()]. Import parses the script into the static
 * fields and a 30-column settings table, can rewrite the input file with #PreRegEx rules, then
 * either runs the #ScriptStart…#ScriptEnd query against SQL Server, ODBC, OLE DB or PostgreSQL, or
 * reads a delimited, fixed-width, Excel or XML file. For file sources, RunFunctions then applies
 * the column rows' function calls in fixed phases over the whole table. Settings live in static
 * fields shared by every instance, so Import must run before ReadXML or ReadXML3 read them; errors
 * collect in the static strErrorMessage, and boolSilentErrorMessage decides whether they also
 * throw or show a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Xml;
using System.Globalization;
using ExcelDataReader;
using Npgsql;

namespace EvvaFen
{
    /// <summary>
    /// Holds the parsed import settings in static fields and the XML-to-text working buffer in
    /// instance fields. The methods are called in the order Import, then one loader, then
    /// RunFunctions. Every helper that reads a function call re-parses the call text with its own
    /// regular expression, so there is no shared parser to change.
    /// </summary>
    class ElravikImp10
    {
        /// <summary>
        /// The settings fields below are static, so all instances share one set. ReadScriptInfo and
        /// Import clear them to empty strings at the start of each call, and when a key appears
        /// twice the later line wins, because each match simply overwrites the field.
        /// </summary>
        public static string strName;
        public static string strVersion;
        /// <summary>
        /// Import compares this with MSSQL, ODBC, OLEDB, NPG, Delimited, SDF, Excel, ExcelEDR, XML,
        /// XML2, XML3 and XML4. Spaces are removed when it is read, so 'Type: Delimited' gives
        /// 'Delimited'. The comparison is case-sensitive, and any other value loads nothing.
        /// </summary>
        public static string strType;
        /// <summary>
        /// Holds the delimiter for CSVSplit, which uses only its first character. Spaces are
        /// stripped from the key line before the value is taken, so the script writes a space as \s
        /// and a tab as \t.
        /// </summary>
        public static string strDelimiter;
        /// <summary>
        /// Quote character for CSVSplit; an empty value turns quoting off. The value SPACE is kept
        /// here as written and also sets the delimiter to a space.
        /// </summary>
        public static string strWrapper;
        /// <summary>
        /// Number of leading lines or rows to skip, kept as text. Import passes it through
        /// Convert.ToInt32 for Delimited, SDF, Excel and ExcelEDR, so those types need a number
        /// here.
        /// </summary>
        public static string strHeaderInLine;
        /// <summary>
        /// Encoding name for Encoding.GetEncoding. It is read from a line starting 'Encoding=',
        /// with an equals sign rather than a colon, and with spaces and double quotes removed.
        /// Import falls back to UTF-8 when it stays empty.
        /// </summary>
        public static string strEncoding;
        /// <summary>
        /// Query text for the database types, taken from between #ScriptStart and #ScriptEnd with
        /// its line breaks kept.
        /// </summary>
        public static string strScript;
        /// <summary>
        /// Passed unchanged to the connection class of the chosen database type. Only the part
        /// after the 17-character key is kept, so spaces written after the colon stay in the value.
        /// </summary>
        public static string strConnectionString;
        /// <summary>
        /// When non-empty, ReadXML and ReadXML3 throw after reading the whole file if no node
        /// carried this namespace URI.
        /// </summary>
        public static string strXMLCheckNameSpaceUri;
        /// <summary>
        /// Set from #XMLFirstLevelElement('...') and may keep the angle brackets as written.
        /// ReadXML and ReadXML3 strip a leading '&lt;' and a trailing '&gt;' before comparing it
        /// with element names.
        /// </summary>
        public static string strXMLFirstLevelElement;
        public static string strXMLSecondLevelElement;
        /// <summary>
        /// Working buffer and cursor for ConvertXMLToTXT. TrimXML fills strXML, NoLineBreaks edits
        /// it in place while advancing intIndex, including across its recursive calls, and
        /// ConvertXMLToTAB then turns the result into tab-separated lines.
        /// </summary>
        string strXML;
        int intIndex;
        /// <summary>
        /// Collects error texts, most of them ending in CR LF. This class only appends to it, so
        /// messages from earlier imports remain unless the caller clears it.
        /// </summary>
        public static string strErrorMessage = "";
        /// <summary>
        /// Most error paths set this to true, so a caller running silently can tell that the
        /// returned table may be empty or incomplete.
        /// </summary>
        public static bool boolErrorMessage = false;
        /// <summary>
        /// When true, errors are only recorded in the two fields above and the method returns
        /// early. When false, the same paths either throw an Exception or show a MessageBox,
        /// depending on the path.
        /// </summary>
        public static bool boolSilentErrorMessage = false;

        /// <summary>
        /// Reads only the header keys of a settings script. It does none of the comment stripping,
        /// column rows or directives that Import handles. It then checks, in order, that
        /// ImportVersion:1.0, Name: and Type: were found, and the first missing one ends the call.
        /// </summary>
        public void ReadScriptInfo(string strSettings)
        {
            // Clearing first means a key missing from this script cannot keep a value left over
            // from an earlier script.
            strName = "";
            strVersion = "";
            strType = "";
            strDelimiter = "";
            strWrapper = "";
            strHeaderInLine = "";
            strEncoding = "";
            strScript = "";
            strConnectionString = "";
            strXMLCheckNameSpaceUri = "";
            strXMLFirstLevelElement = "";
            strXMLSecondLevelElement = "";

            using (StringReader file = new StringReader(strSettings))
            {
                string strRow;
                int intLineNumber = 0;
                while ((strRow = file.ReadLine()) != null)
                {

                    // Each key test pads the trimmed line to the key length before calling
                    // Substring. A line shorter than the key, such as 'Nm', becomes 'Nm   ' and
                    // fails the comparison instead of throwing. The Name value is the rest of the
                    // line, trimmed, so 'Name: Bank file' gives 'Bank file'.
                    if (strRow.TrimStart().TrimEnd().PadRight(5, ' ').Substring(0, 5) == "Name:")
                    {
                        strName = strRow.TrimStart().TrimEnd().Substring(5, strRow.TrimStart().TrimEnd().Length - 5).Trim();
                    }

                    // Only ImportVersion:1.0 is accepted once all spaces are removed, so 'Import
                    // Version : 1.0' also matches. strVersion then holds 'ImportVersion:1.0' and
                    // is only ever tested for being empty.
                    if (strRow.TrimStart().TrimEnd().Replace(" ", "").Trim() == "ImportVersion:1.0")
                    {
                        strVersion = strRow.TrimStart().TrimEnd().Replace(" ", "").Trim();
                    }

                    // This key is compared without removing spaces, so it must be written exactly
                    // as ConnectionString: at the start of the line. The value keeps its inner
                    // spaces, which connection strings can contain.
                    if (strRow.TrimStart().TrimEnd().PadRight(17, ' ').Substring(0,17) == "ConnectionString:")
                    {
                        strConnectionString = strRow.TrimStart().TrimEnd().Substring(17, strRow.TrimStart().TrimEnd().Length-17);
                    }

                    // Spaces are removed from the whole line for both the test and the value, so
                    // 'Type : MSSQL' yields 'MSSQL'.
                    if (strRow.TrimStart().TrimEnd().Replace(" ","").PadRight(5, ' ').Substring(0, 5) == "Type:")
                    {
                        strType = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(5, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 5);
                    }

                    // Both the test and the value drop spaces and double quotes, so 'Encoding =
                    // "utf-8"' gives utf-8. The offset 9 is the length of 'Encoding='.
                    if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(9, ' ').Substring(0, 9) == "Encoding=")
                    {
                        strEncoding = strRow.TrimStart().TrimEnd().Replace(" ", "").Replace("\"", "").Substring(9, strRow.TrimStart().TrimEnd().Replace(" ", "").Replace("\"", "").Length - 9);
                    }

                    // Because spaces are removed before the value is taken, a space can only be
                    // written as the two characters \s and a tab as \t. Any other value, for
                    // example ';', is kept as typed.
                    if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(10, ' ').Substring(0, 10) == "Delimiter:")
                    {
                        strDelimiter = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(10, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 10);
                        if (strDelimiter == "\\s")
                        {
                            strDelimiter = " ";
                        }
                        if (strDelimiter == "\\t")
                        {
                            strDelimiter = "\t";
                        }
                    }

                    // SPACE sets the delimiter, not the wrapper, to a space. Since it assigns
                    // strDelimiter directly, whichever of Delimiter: and Wrapper:SPACE comes later
                    // in the script decides the delimiter.
                    if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(8, ' ').Substring(0, 8) == "Wrapper:")
                    {
                        strWrapper = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(8, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 8);
                        if (strWrapper == "SPACE")
                        {
                            strDelimiter = " ";
                        }
                    }

                    // The value is stored as text with spaces removed. This method does not
                    // convert it, so a non-numeric value only fails later, when Import converts
                    // it.
                    if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(13, ' ').Substring(0, 13) == "HeaderInLine:")
                    {
                        strHeaderInLine = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(13, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 13);
                    }

                    intLineNumber++;
                }
               
            }

            // The checks run version, then name, then type. Each one records a message and, unless
            // silent, throws, so at most one problem is reported per call.
            if (strVersion == "")
            {
                boolErrorMessage = true;
                strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                if (!boolSilentErrorMessage)
                {
                    throw new Exception("Wrong Import Version! Should be version 1.0");
                }
                return;
            }
            if (strName == "")
            {
                strErrorMessage += "Parameter 'Name:' is missing.  Correct it and try again.\r\n";
                if (!boolSilentErrorMessage)
                {
                    throw new Exception("Parameter 'Name:' is missing.  Correct it and try again.");
                }
                return;
            }
            if (strType == "")
            {
                strErrorMessage += "Parameter 'Type:' is missing.  Correct it and try again.\r\n";
                if (!boolSilentErrorMessage)
                {
                    throw new Exception("Parameter 'Type:' is missing.  Correct it and try again.");
                }
                return;
            }
        }
        /// <summary>
        /// Runs one complete import. It strips comments, parses the script into the static fields,
        /// the settings table and the XML4 options, validates them, loads data according to Type:,
        /// and for file types passes the result through RunFunctions. strInputFilePath may be
        /// replaced by the #PreRegEx temporary file. Validation failures throw, or return an empty
        /// table when silent; loader and function errors usually return whatever was built so far.
        /// </summary>
        public DataTable Import(string strSettings, string strInputFilePath)
        {
            // Blanks every line whose first non-blank characters are // followed by at least one
            // more character. This runs before any key is parsed, so commented-out keys and column
            // rows are ignored.
            strSettings = Regex.Replace(strSettings, @"^\s*[/][/].+\s*$", "", RegexOptions.Multiline);
            strSettings = Regex.Replace(strSettings, @"([/][*].*?[*][/])", "", RegexOptions.Singleline);
            // Joins a column row that continues on the next line with '+'. '[1][Ref]' followed by
            // a line '+ [Trim()]' becomes '[1][Ref][Trim()]', because \s* also matches the line
            // break between ']' and '+'.
            strSettings = Regex.Replace(strSettings, @"([]])\s*[+]\s*([[])", "$1$2", RegexOptions.Multiline);

            // Cleared as in ReadScriptInfo so nothing from an earlier import carries over;
            // strErrorMessage and boolErrorMessage are not cleared here.
            strName = "";
            strVersion = "";
            strType = "";
            strDelimiter = "";
            strWrapper = "";
            strHeaderInLine = "";
            strEncoding = "";
            strScript = "";
            strConnectionString = "";
            strXMLCheckNameSpaceUri = "";
            strXMLFirstLevelElement = "";
            strXMLSecondLevelElement = "";
            // Defaults to "1" when the script has no ExcelSheetNr: line. It is kept as text and
            // handed to P10_Excel.ImportExcel unchanged.
            string strExcelSheetNr = "1";
            // Receives the namespace and up to four element names from the #XML... directives;
            // only the XML4 branch passes it on.
            EvvaFen.Import.XML4.SettingsXML xml4_settings = new EvvaFen.Import.XML4.SettingsXML();
            DataTable dtImport = new DataTable();

            // Each bracketed column row becomes one DataRow here, with item n going into
            // ColumnSetting(n+1). Item 1 is the source position, item 2 the output column name,
            // and items 3 onward are function calls. With thirty columns a row may hold at most
            // thirty items; a 31st makes the indexed assignment below throw.
            DataTable dtColumnsSettings = new DataTable();
            int intAddColumnsSetting;
            for (intAddColumnsSetting = 0; intAddColumnsSetting < 30; intAddColumnsSetting++)
            {
                dtColumnsSettings.Columns.Add("ColumnSetting" + (intAddColumnsSetting + 1).ToString());
            }

            // Makes the #PreRegEx rewrite run only once, even when the script has several
            // #PreRegEx lines. That single run applies all of them, because it rescans the whole
            // script for directives.
            bool boolRegExReplaceTMP = false;

            
            using (StringReader file = new StringReader(strSettings))
            {
                string strRow;
                int intLineNumber = 0;
                // True between #ScriptStart and #ScriptEnd. Lines inside the block are still
                // tested against every key and against the '[' column-row rule below.
                bool boolAtScriptStart = false;
                while ((strRow = file.ReadLine()) != null)
                {

                    // Blank lines are skipped here. This also keeps the Substring(0, 1) test below
                    // safe, because a line that is non-empty after trimming has at least one
                    // character.
                    if(strRow.Trim() != "")
                    {

                        if (boolAtScriptStart && strRow.TrimStart().TrimEnd().PadRight(10, ' ').Substring(0, 10) == "#ScriptEnd")
                        {
                            boolAtScriptStart = false;
                        }
                        if (strRow.TrimStart().TrimEnd().PadRight(12, ' ').Substring(0, 12) == "#ScriptStart")
                        {
                            strScript = Regex.Replace(strSettings, @".*[#]ScriptStart(.+)[#]ScriptEnd.*", "$1", RegexOptions.Singleline);
                            boolAtScriptStart = true;
                        }

                        // A line starting with '[' is a column row. '] [' and '][' become '";"',
                        // the outer brackets are dropped, and the result is split on ';' with '"'
                        // as wrapper. '[1][Ref][Trim()]' thus becomes 1";"Ref";"Trim() and then
                        // the fields 1, Ref and Trim(). The quoting lets a ';' inside a call
                        // survive the split, but a literal '][' inside a call is still treated as
                        // a separator.
                        if (strRow.TrimStart().TrimEnd().Substring(0, 1).PadRight(1, ' ') == "[")
                        {
                            string strTemporary = strRow.TrimStart().TrimEnd().Replace("] [", "\";\"").Replace("][", "\";\"");
                            strTemporary = strTemporary.Substring(1, strTemporary.Length - 1);
                            strTemporary = strTemporary.Substring(0, strTemporary.Length - 1);
                            string[] strSplittColumnSetting = CSVSplit(strTemporary, ";", "\"");
                            int t = strSplittColumnSetting.GetLength(0);
                            // Items past the last one in the row stay DBNull, which reads as an
                            // empty string wherever the functions call ToString.
                            DataRow drColumnSetting = dtColumnsSettings.NewRow();
                            for (int intColumnNr = 0; intColumnNr < t; intColumnNr++)
                            {
                                drColumnSetting[intColumnNr] = strSplittColumnSetting[intColumnNr];
                            }
                            dtColumnsSettings.Rows.Add(drColumnSetting);
                        }
                        // Unlike most keys, the key text is compared with spaces kept, and the
                        // value is trimmed.
                        if (strRow.TrimStart().TrimEnd().PadRight(13, ' ').Substring(0, 13) == "ExcelSheetNr:")
                        {
                            strExcelSheetNr = strRow.TrimStart().TrimEnd().Substring(13, strRow.TrimStart().TrimEnd().Length - 13).Trim();
                        }
                        // Import stores Name but, unlike ReadScriptInfo, never requires it. The
                        // value here keeps any spaces that follow the colon.
                        if (strRow.TrimStart().TrimEnd().PadRight(5, ' ').Substring(0, 5) == "Name:")
                        {
                            strName = strRow.TrimStart().TrimEnd().Substring(5, strRow.TrimStart().TrimEnd().Length - 5);
                        }

                        // Same version test as in ReadScriptInfo. It is checked only after the
                        // whole script has been read, so the key may appear anywhere.
                        if (strRow.TrimStart().TrimEnd().Replace(" ", "").Trim() == "ImportVersion:1.0")
                        {
                            strVersion = strRow.TrimStart().TrimEnd().Replace(" ", "").Trim();
                        }

                        // ConnectionString, Type, Encoding, Delimiter, Wrapper and HeaderInLine
                        // below are parsed exactly as in ReadScriptInfo.
                        if (strRow.TrimStart().TrimEnd().PadRight(17, ' ').Substring(0,17) == "ConnectionString:")
                        {
                            strConnectionString = strRow.TrimStart().TrimEnd().Substring(17, strRow.TrimStart().TrimEnd().Length-17);
                        }

                        if (strRow.TrimStart().TrimEnd().Replace(" ","").PadRight(5, ' ').Substring(0, 5) == "Type:")
                        {
                            strType = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(5, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 5);
                        }

                        if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(9, ' ').Substring(0, 9) == "Encoding=")
                        {
                            strEncoding = strRow.TrimStart().TrimEnd().Replace(" ", "").Replace("\"", "").Substring(9, strRow.TrimStart().TrimEnd().Replace(" ", "").Replace("\"", "").Length - 9);
                        }

                        if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(10, ' ').Substring(0, 10) == "Delimiter:")
                        {
                            strDelimiter = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(10, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 10);
                            if (strDelimiter == "\\s")
                            {
                                strDelimiter = " ";
                            }
                            if (strDelimiter == "\\t")
                            {
                                strDelimiter = "\t";
                            }
                        }

                        if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(8, ' ').Substring(0, 8) == "Wrapper:")
                        {
                            strWrapper = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(8, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 8);
                            if (strWrapper == "SPACE")
                            {
                                strDelimiter = " ";
                            }
                        }

                        if (strRow.TrimStart().TrimEnd().Replace(" ", "").PadRight(13, ' ').Substring(0, 13) == "HeaderInLine:")
                        {
                            strHeaderInLine = strRow.TrimStart().TrimEnd().Replace(" ", "").Substring(13, strRow.TrimStart().TrimEnd().Replace(" ", "").Length - 13);
                        }

                            // Runs the input-file rewrite when the first #PreRegEx line is
                            // reached. Lines are read top to bottom, so if the Encoding= line
                            // comes after that first #PreRegEx line it is not yet known. In that
                            // case the file is read as UTF-8, and the temporary copy is written in
                            // UTF-8 as well.
                            if (strRow.TrimStart().TrimEnd().PadRight(10, ' ').Substring(0, 10) == "#PreRegEx(" && !boolRegExReplaceTMP)
                            {
                                try
                                {
                                    string strFileContent = "";
                                    if (strEncoding.Trim() == "")
                                    {
                                        strEncoding = "UTF-8";
                                    }

                                    strFileContent = ReadTextFile(strInputFilePath, strEncoding);
                                    // Three-argument form
                                    // #PreRegEx('pattern','replacement',N|S|M). It is matched over
                                    // the whole script with Multiline, so each directive line is
                                    // one match, and the matches are applied to the file text in
                                    // script order.
                                    string strPrePattern3 = @"^\s*[#]PreRegEx[(]\s*'(.*)'\s*,\s*'(.*)'\s*,\s*(N|S|M)\s*[)]\s*$";
                                    MatchCollection oListPreMatches3 = Regex.Matches(strSettings, strPrePattern3, RegexOptions.Multiline);
                                    if (oListPreMatches3.Count > 0)
                                    {
                                        foreach (Match onePreMatch in oListPreMatches3)
                                        {
                                            string strPPattern = onePreMatch.Groups[1].Value;
                                            string strReplacement = onePreMatch.Groups[2].Value;
                                            // N, S and M select RegexOptions.None, Singleline and
                                            // Multiline for the user's pattern. The directive
                                            // regex only accepts these three capital letters.
                                            string rompt = onePreMatch.Groups[3].Value.ToUpper();
                                            RegexOptions ro = RegexOptions.None;
                                            switch (rompt)
                                            {
                                                case "M":
                                                    ro = RegexOptions.Multiline;
                                                    break;
                                                case "S":
                                                    ro = RegexOptions.Singleline;
                                                    break;
                                                case "N":
                                                    ro = RegexOptions.None;
                                                    break;
                                            }


                                            // Regex.Unescape turns escape sequences in the written
                                            // replacement into real characters, so a replacement
                                            // written as \t inserts a tab and \r\n a line break.
                                            strFileContent = Regex.Replace(strFileContent, strPPattern, Regex.Unescape(strReplacement), ro);
                                        }
                                    }

                                    // Four-argument form with an extra True or False. All
                                    // three-argument directives have already been applied before
                                    // any four-argument one, whatever their order in the script.
                                    strPrePattern3 = @"^\s*[#]PreRegEx[(]\s*'(.*)'\s*,\s*'(.*)'\s*,\s*(N|S|M)\s*,\s*(True|False)\s*[)]\s*$";
                                    oListPreMatches3 = Regex.Matches(strSettings, strPrePattern3, RegexOptions.Multiline);
                                    if (oListPreMatches3.Count > 0)
                                    {
                                        foreach (Match onePreMatch in oListPreMatches3)
                                        {
                                            string strPPattern = onePreMatch.Groups[1].Value;
                                            string strReplacement = onePreMatch.Groups[2].Value;
                                            string rompt = onePreMatch.Groups[3].Value.ToUpper();
                                            string stroOption = onePreMatch.Groups[4].Value.ToUpper();
                                            RegexOptions ro = RegexOptions.None;

                                            switch (rompt)
                                            {
                                                case "M":
                                                    ro = RegexOptions.Multiline;
                                                    break;
                                                case "S":
                                                    ro = RegexOptions.Singleline;
                                                    break;
                                                case "N":
                                                    ro = RegexOptions.None;
                                                    break;
                                            }


                                            // With True, the same replacement repeats until a pass
                                            // changes nothing. Pattern '  ' (two spaces) with
                                            // replacement ' ' turns 'a    b' into 'a  b', then 'a
                                            // b', and the third pass changes nothing and stops.
                                            // The loop ends only when the text stops changing.
                                            if (stroOption == "TRUE")
                                            {
                                                while ((true))
                                                {
                                                    string strFileContentReplaced = Regex.Replace(strFileContent, strPPattern, Regex.Unescape(strReplacement), ro);
                                                    if (strFileContent == strFileContentReplaced)
                                                    {
                                                        break;
                                                    }
                                                    strFileContent = strFileContentReplaced;
                                                }
                                            }
                                            else
                                            {
                                                strFileContent = Regex.Replace(strFileContent, strPPattern, Regex.Unescape(strReplacement), ro);
                                            }
                                        }
                                    }
                                    // The rewritten text goes to RegexReplaceTMP.txt, whose name
                                    // is appended directly to the application folder string.
                                    // strInputFilePath is then switched to that file, so every
                                    // file loader below reads the rewritten copy instead of the
                                    // original.
                                    if (!Directory.Exists(AppSetting.strApplicationFolder))
                                    {
                                        Directory.CreateDirectory(AppSetting.strApplicationFolder);
                                    }
                                    
                                    File.WriteAllText(AppSetting.strApplicationFolder + "RegexReplaceTMP.txt", strFileContent,System.Text.Encoding.GetEncoding(strEncoding));
                                    strInputFilePath = AppSetting.strApplicationFolder + "RegexReplaceTMP.txt";
                                    boolRegExReplaceTMP = true;
                                }
                                catch (Exception err)
                                {
                                    boolErrorMessage = true;
                                    strErrorMessage += "#PreRegEx: \r\n" + err.Message + "\r\n";
                                    if (!boolSilentErrorMessage)
                                    {
                                        MessageBox.Show("#PreRegEx:\r\n" +
                                            err.Message, "Error");
                                    }
                                    return dtImport;
                                }
                            }
                            //XML
                            if (strRow.TrimStart().TrimEnd().PadRight(22, ' ').Substring(0, 22) == "#XMLCheckNameSpaceUri(")
                            {
                                // Takes the text between the quotes of
                                // #XMLCheckNameSpaceUri('...'). If the line does not match the
                                // whole pattern, Replace returns the trimmed line itself, and that
                                // becomes the URI.
                                strXMLCheckNameSpaceUri = Regex.Replace(strRow.Trim(),
                                    @"^#XMLCheckNameSpaceUri[(]\s*'(.+)'\s*[)]$", "$1");
                                xml4_settings.CheckNameSpaceUri = strXMLCheckNameSpaceUri.Trim();
                            }
                            if (strRow.TrimStart().TrimEnd().PadRight(22, ' ').Substring(0, 22) == "#XMLFirstLevelElement(")
                            {
                                strXMLFirstLevelElement = Regex.Replace(strRow.Trim(),
                                    @"^#XMLFirstLevelElement[(]\s*'(.+)'\s*[)]$", "$1");
                                // The XML4 options get the name without angle brackets, while the
                                // static field keeps it as written.
                                // #XMLFirstLevelElement('<Item>') stores '<Item>' in the static
                                // field and 'Item' here.
                                xml4_settings.FirstLevelElement = strXMLFirstLevelElement.Trim().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                            }
                            if (strRow.TrimStart().TrimEnd().PadRight(23, ' ').Substring(0, 23) == "#XMLSecondLevelElement(")
                            {
                                    strXMLSecondLevelElement = Regex.Replace(strRow.Trim(),
                                    @"^#XMLSecondLevelElement[(]\s*'(.+)'\s*[)]$", "$1");
                                xml4_settings.SecondLevelElement = strXMLSecondLevelElement.Trim().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                            }
                            // The third and fourth levels exist only for XML4 and have no static
                            // fields.
                            if (strRow.TrimStart().TrimEnd().PadRight(22, ' ').Substring(0, 22) == "#XMLThirdLevelElement(")
                            {
                                string strXMLThirdLevelElement = Regex.Replace(strRow.Trim(),
                                    @"^#XMLThirdLevelElement[(]\s*'(.+)'\s*[)]$", "$1");
                                xml4_settings.ThirdLevelElement = strXMLThirdLevelElement.Trim().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                            }
                            if (strRow.TrimStart().TrimEnd().PadRight(23, ' ').Substring(0, 23) == "#XMLFourthLevelElement(")
                            {
                                string strXMLFourthLevelElement = Regex.Replace(strRow.Trim(),
                                    @"^#XMLFourthLevelElement[(]\s*'(.+)'\s*[)]$", "$1");
                                xml4_settings.FourthLevelElement = strXMLFourthLevelElement.Trim().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' });
                            }
                    }

                    intLineNumber++;
                }
            }
            

            // XML2 and XML3 need both the first- and second-level element names. These checks run
            // before the version check.
            if (strType == "XML2" )
            {
                if (strXMLFirstLevelElement == "")
                {
                    boolErrorMessage = true;
                    strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        throw new Exception("#XMLFirstLevelElement() is missing!");
                    }
                    // When silent, the empty table is returned and the caller learns of the
                    // problem only from the recorded message.
                    return dtImport;
                }

                if (strXMLSecondLevelElement == "")
                {
                    boolErrorMessage = true;
                    strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        throw new Exception("#XMLSecondLevelElement() is missing!");
                    }
                    return dtImport;
                }
            }


            if (strType == "XML3")
            {
                if (strXMLFirstLevelElement == "")
                {
                    boolErrorMessage = true;
                    strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        throw new Exception("#XMLFirstLevelElement() is missing!");
                    }
                    return dtImport;
                }

                if (strXMLSecondLevelElement == "")
                {
                    boolErrorMessage = true;
                    strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        throw new Exception("#XMLSecondLevelElement() is missing!");
                    }
                    return dtImport;
                }
            }
            // This default covers scripts without an Encoding= line for every file loader; a
            // #PreRegEx run may already have set UTF-8.
            if(strEncoding.Trim() == "")
            {
                strEncoding = "UTF-8";
            }
            // The version is checked after the XML element checks, so a script missing both
            // reports the XML problem.
            if (strVersion == "")
            {
                boolErrorMessage = true;
                strErrorMessage += "Wrong Import Version! Should be version 1.0\r\n";
                if (!boolSilentErrorMessage)
                {
                    throw new Exception("Wrong Import Version! Should be version 1.0");
                }
                return dtImport;
            }

            // The four database types need no input file. Every other type requires a path, and an
            // empty path stops the import here. A type that matches none of the branches below
            // leaves dtImport as the empty table.
            if (strType == "MSSQL")
            {
                dtImport = ImportFromSQL(strConnectionString, strScript);
            }
            else if (strType == "ODBC")
            {
                dtImport = ImportFromODBC(strConnectionString, strScript);
            }
            else if (strType == "OLEDB")
            {
                dtImport = ImportFromOleDb(strConnectionString, strScript);
            }
            else if (strType == "NPG")
            {
                dtImport = ImportFromNpg(strConnectionString, strScript);
            }
            else if (strInputFilePath.Trim() == "")
            {
                boolErrorMessage = true;
                strErrorMessage += "Please open a file!\r\n";
                if (!boolSilentErrorMessage)
                {
                    throw new Exception("Please open a file!");
                }
                return dtImport;
            }

            // Adds a Sort column holding ColumnSetting1 left-padded with zeros, so the text sort
            // follows numeric order: '2' becomes '00002' and '10' becomes '00010', which puts
            // column 2 before column 10. ImportFileDelimited depends on this ascending order.
            // Because Sort ends up as the last settings column, RunFunctions leaves it out when it
            // lists function names.
            if (strType == "Delimited")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                // ToTable builds a new table in view order, so dtColumnsSettings refers to the
                // sorted copy from here on.
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                // HeaderInLine must be numeric here; an empty value makes Convert.ToInt32 throw.
                dtImport = ImportFileDelimited(strInputFilePath, strDelimiter, strWrapper, Convert.ToInt32(strHeaderInLine), strEncoding, dtColumnsSettings);
            }
            // SDF settings keep their script order and are not sorted. Their ColumnSetting1 holds
            // 'start,length' instead of a column number, and each setting is cut from the line on
            // its own.
            if (strType == "SDF")
            {
                dtImport = ImportFileSDF(strInputFilePath, Convert.ToInt32(strHeaderInLine), strEncoding, dtColumnsSettings);
            }
            // Same zero-padded sort as for Delimited; the sheet number is passed along as text.
            if (strType == "Excel")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                dtImport = EvvaFen.Import.P10_Excel.ImportExcel(strInputFilePath, Convert.ToInt32(strHeaderInLine),dtColumnsSettings, strExcelSheetNr);
            }
            // ExcelEDR reads .xls or .xlsx through ImportFileExcelEDR after the same sort.
            if (strType == "ExcelEDR")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                dtImport = ImportFileExcelEDR(strInputFilePath, Convert.ToInt32(strHeaderInLine), dtColumnsSettings);
            }
            // XML is first flattened into tab-separated lines by ConvertXMLToTXT. The lines are
            // then split like a delimited file with no wrapper and no header lines, so
            // ColumnSetting1 counts fields on those lines.
            if (strType == "XML")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();

                // The path may be the #PreRegEx copy here too, read with the same encoding.
                string strContent = ConvertXMLToTXT(strInputFilePath, strEncoding);
                dtImport = ImportFileXMLTAB(strContent, "\t", "", 0,dtColumnsSettings);
            }
            // XML2 uses ReadXML. Any exception from it is caught here, recorded, shown unless
            // silent, and the empty table is returned.
            if (strType == "XML2")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                try
                {
                    dtImport = ReadXML(strInputFilePath, strEncoding, dtColumnsSettings);
                }
                catch(Exception err)
                {
                    boolErrorMessage = true;
                    strErrorMessage += "ReadXML: \r\n" + err.Message + "\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        MessageBox.Show("ReadXML:\r\n" +
                            err.Message, "Error");
                    }
                    return dtImport; 
                }
            }
            // XML3 uses ReadXML3, which tracks each element's full path; errors are handled as for
            // XML2.
            if (strType == "XML3")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                try
                {
                    dtImport = ReadXML3(strInputFilePath, strEncoding, dtColumnsSettings);
                }
                catch (Exception err)
                {
                    boolErrorMessage = true;
                    strErrorMessage += "ReadXML3: \r\n" + err.Message + "\r\n";
                    if (!boolSilentErrorMessage)
                    {
                        MessageBox.Show("ReadXML3:\r\n" +
                            err.Message, "Error");
                    }
                    return dtImport;
                }
            }
            // XML4 goes to the XML4 class together with the options collected from the directives.
            if (strType == "XML4")
            {
                dtColumnsSettings.Columns.Add("Sort", typeof(string));
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    dtColumnsSettings.Rows[intI]["Sort"] = dtColumnsSettings.Rows[intI]["ColumnSetting1"].ToString().PadLeft(5, '0');
                }
                DataView dv = dtColumnsSettings.DefaultView;
                dv.Sort = "Sort ASC";
                dtColumnsSettings = dv.ToTable();
                dtColumnsSettings.AcceptChanges();
                dtImport = EvvaFen.Import.XML4.Import(strInputFilePath, strEncoding, dtColumnsSettings, xml4_settings);
            }

            // Database results are returned exactly as the query produced them; only file types go
            // through the function phases.
            if (strType != "MSSQL" && strType != "ODBC" && strType != "OLEDB" && strType != "NPG")
            {
                dtImport = RunFunctions(dtImport, dtColumnsSettings);
            }
            return dtImport;
        }
        /// <summary>
        /// Streams the XML and builds one output row per second-level element, holding both the
        /// values found inside it and those of its enclosing first-level element. Column rows with
        /// XMLElement('level','address','attribute') say where each value comes from: level 1 is
        /// collected per first-level element, level 2 per second-level element. A row is written
        /// when the next second-level or first-level element starts, or when the root closes.
        /// FirstLevelIndex links rows to their first-level element so its values can be filled in
        /// afterwards. A first-level element without second-level children produces no row.
        /// </summary>
        public DataTable ReadXML3(string strInputFilePath, string strEncoding, DataTable dtColumnsSettings)
        {
            DataTable dtImport = new DataTable();
            // Search tables hold one row per XMLElement call: the element address, the attribute
            // name, the output column and the last value found. Value is emptied once it has been
            // copied into an output row.
            DataTable dtElementSearch = new DataTable();
            dtElementSearch.Columns.Add("ElementAdress", typeof(string));
            dtElementSearch.Columns.Add("Attribute", typeof(string));
            dtElementSearch.Columns.Add("ColumnName", typeof(string));
            dtElementSearch.Columns.Add("Value", typeof(string));
            DataTable dtSecondLevelElementSearch = new DataTable();
            dtSecondLevelElementSearch.Columns.Add("ElementAdress", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("Attribute", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("ColumnName", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("Value", typeof(string));

            for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
            {
                // Output columns are the ColumnSetting2 names in sorted settings order.
                dtImport.Columns.Add(dtColumnsSettings.Rows[intI]["ColumnSetting2"].ToString());
            }

            // FirstLevelIndex is added after the settings columns, so their positions stay the
            // same; it stays in the returned table.
            dtImport.Columns.Add("FirstLevelIndex", typeof(int));

            for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
            {
                for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                {
                    // The function text is padded with 40 spaces so the fixed-length Substring
                    // prefix test below never runs past the end of a short call.
                    string strFunctionName = dtColumnsSettings.Rows[intI][intY].ToString() + "                                        ";
                    if (strFunctionName.Trim() != "")
                    {
                        try
                        { 
                            if (strFunctionName.Substring(0, 11) == "XMLElement(")
                            {
                                // The three Replace calls take the first, second and third quoted
                                // argument from the same pattern.
                                // XMLElement('2','<Line><Amount>','') gives level 2, address
                                // <Line><Amount> and no attribute. A call that does not match
                                // leaves the whole text in each result, so its level is neither
                                // '1' nor '2' and the call is ignored.
                                string strNumberOfLevel = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$1");

                                string strElementName = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$2");

                                string strElementAttribute = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$3");
                                if (strNumberOfLevel == "1")
                                {
                                    // The fourth column, Value, starts as DBNull, whose ToString
                                    // is empty, so a value never found is written as an empty
                                    // string.
                                    dtElementSearch.Rows.Add(strElementName, strElementAttribute, dtColumnsSettings.Rows[intI][1].ToString());
                                }
                                if (strNumberOfLevel == "2")
                                {
                                    dtSecondLevelElementSearch.Rows.Add(strElementName, strElementAttribute, dtColumnsSettings.Rows[intI][1].ToString());
                                }
                            }
                        }
                        catch(Exception err)
                        {
                            // Parse errors are rethrown with a ReadXML prefix; Import catches them
                            // and reports them under ReadXML3.
                            throw new Exception("ReadXML: " + err.Message);
                        }
                    }
                }
            }
            // Without an encoding name, StreamReader's default detection applies. XmlReader reads
            // from this text reader, so an encoding declared inside the XML does not change how
            // the bytes are decoded.
            StreamReader sr;
            if (strEncoding.Trim() != "")
            {
                sr = new StreamReader(strInputFilePath, Encoding.GetEncoding(strEncoding));
            }
            else
            {
                sr = new StreamReader(strInputFilePath);
            }

            XmlReader xr = XmlReader.Create(sr);
            int intRecordNumber = 0;
            int intLevel = 0;


            // Starts as true only when a namespace URI was configured, and becomes false at the
            // first node that carries it.
            bool boolFirstLevelNameSpace = false;
            if (strXMLCheckNameSpaceUri.Trim() != "")
            {
                boolFirstLevelNameSpace = true;
            }

            // elementAddressList holds the element names from the root to the current element, for
            // example Root, Rec, A while inside <A>. CurNodeDepth is the depth of its last entry.
            List<string> elementAddressList = new List<string>();
            int CurNodeDepth = -1;

            while (xr.Read())
            {
                // Handle elements
                if (xr.NodeType == XmlNodeType.Element && xr.Depth > CurNodeDepth)
                {
                    // A deeper element is pushed onto the path.
                    elementAddressList.Add(xr.Name);
                    CurNodeDepth = xr.Depth;
                }

                // Handle down traversals (to children)
                else if (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.EndElement)
                {
                    // End tags arrive one level at a time, so popping a single entry for each
                    // shallower node keeps the path in step: '</Line>' at depth 2 after '<B>' at
                    // depth 3 removes B.
                    if (xr.Depth < CurNodeDepth)
                    {
                        elementAddressList.RemoveAt(elementAddressList.Count - 1);
                        CurNodeDepth = xr.Depth;
                    }
                }

                // Handle across traversals (to sibblings)
                if (xr.NodeType == XmlNodeType.Element && xr.Depth == CurNodeDepth)
                {
                    // A sibling replaces the last entry: after </A>, '<Line>' at the same depth
                    // turns Root, Rec, A into Root, Rec, Line. A freshly pushed element also
                    // passes this test and overwrites itself with the same name.
                    elementAddressList[elementAddressList.Count - 1] = xr.Name;
                    CurNodeDepth = xr.Depth;
                }

            

                // Starting a new first-level element, or closing the root at depth 0, finishes the
                // previous first-level element. The pending second-level values become one more
                // row, then the first-level values are copied into every row with the current
                // record number and cleared.
                if ((xr.NodeType == XmlNodeType.Element && xr.Name == strXMLFirstLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' })) || (xr.NodeType == XmlNodeType.EndElement && xr.Depth == 0))
                {
                    // intLevel stays 0 until a second-level element has been seen in this
                    // first-level element, so one without second-level children adds no row here.
                    if (intLevel > 0)
                    {
                        // A blank row is added and then filled from the level-2 searches; columns
                        // without a search stay DBNull.
                        dtImport.Rows.Add();
                        dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                        for (int intI = 0; intI < dtSecondLevelElementSearch.Rows.Count; intI++)
                        {
                            dtImport.Rows[dtImport.Rows.Count - 1][dtSecondLevelElementSearch.Rows[intI]["ColumnName"].ToString()] = dtSecondLevelElementSearch.Rows[intI]["Value"].ToString();
                            dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                            // Clearing the value stops it from repeating in the next row when the
                            // next second-level element lacks that item.
                            dtSecondLevelElementSearch.Rows[intI]["Value"] = "";
                        }
                        // Earlier rows of the same record were written before all first-level
                        // values were known. The values are therefore copied into every row with
                        // the current FirstLevelIndex, including the one just added.
                        foreach (DataRow drImport in dtImport.Rows)
                        {
                            if (Convert.ToInt32(drImport["FirstLevelIndex"]) == intRecordNumber)
                            {
                                foreach (DataRow drElementSearch in dtElementSearch.Rows)
                                {
                                    drImport[drElementSearch["ColumnName"].ToString()] = drElementSearch["Value"].ToString();
                                }
                            }
                        }

                        foreach (DataRow drElementSearch in dtElementSearch.Rows)
                        {
                            drElementSearch["Value"] = "";
                        }
                    }
                    // Only level 2 is reset to 0 here; the next block advances the level again at
                    // each second-level start.
                    if (intLevel == 2)
                    {
                        intLevel = 0;
                    }
                    // The first first-level element gets record number 1, because the number is
                    // increased only after the previous record's rows are finished.
                    intRecordNumber++;
                }

                // The first second-level element moves intLevel from 0 to 1, and the next block
                // then sets it to 2 without writing a row. Each further second-level element finds
                // 2 and writes the row for the one before it.
                if (xr.NodeType == XmlNodeType.Element && xr.Name == strXMLSecondLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    if (intLevel == 0)
                    {
                        intLevel = 1;
                    }
                    else if (intLevel == 1)
                    {
                        intLevel = 2;
                    }
                }

                if (xr.NodeType == XmlNodeType.Element && xr.Name == strXMLSecondLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    if (intLevel == 2)
                    {
                        // Writes the row of the previous second-level element with the current
                        // record number, before the searches fill up for the new one.
                        dtImport.Rows.Add();
                        dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                        for (int intI = 0; intI < dtSecondLevelElementSearch.Rows.Count; intI++)
                        {
                            dtImport.Rows[dtImport.Rows.Count - 1][dtSecondLevelElementSearch.Rows[intI]["ColumnName"].ToString()] = dtSecondLevelElementSearch.Rows[intI]["Value"].ToString();
                            dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                            dtSecondLevelElementSearch.Rows[intI]["Value"] = "";
                        }
                    }
                    intLevel = 2;
                }

                // Text nodes and attributes are routed by intLevel. Before the first second-level
                // element they feed the first-level searches, afterwards the second-level ones. A
                // first-level value that appears after the second-level elements is therefore
                // looked for only among the second-level searches.
                if (xr.NodeType == XmlNodeType.Text)
                {
                    if (intLevel == 0)
                    {
                        CheckElementAddressAndGetValueXML3(elementAddressList, dtElementSearch, xr, false);
                    }
                    if (intLevel > 0)
                    {
                        CheckElementAddressAndGetValueXML3(elementAddressList, dtSecondLevelElementSearch, xr, false);
                    }
                }
                // An element with attributes is offered to the attribute searches while the reader
                // is still on the element node itself.
                if (xr.NodeType == XmlNodeType.Element && xr.HasAttributes)
                {
                    if (intLevel == 0)
                    {
                        CheckElementAddressAndGetValueXML3(elementAddressList, dtElementSearch, xr, true);
                    }
                    if (intLevel > 0)
                    {
                        CheckElementAddressAndGetValueXML3(elementAddressList, dtSecondLevelElementSearch, xr, true);
                    }
                }
                // Every node is checked, including text nodes, whose NamespaceURI is empty; with
                // no URI configured the flag was never set.
                if (xr.NamespaceURI == strXMLCheckNameSpaceUri)
                {
                    boolFirstLevelNameSpace = false;
                }


            }
            sr.Close();
            xr.Close();

            // This check comes after the whole file has been read, so all rows are built before
            // the exception ends the call.
            if (strXMLCheckNameSpaceUri.Trim() != "" && boolFirstLevelNameSpace)
            {
                throw new Exception("Couldnt find NameSpaceUri: " + strXMLCheckNameSpaceUri.Trim());
            }


            return dtImport;
        }
        /// <summary>
        /// Compares each search address, from its last name backwards, with the end of the current
        /// path, so the address only has to match the innermost elements. '&lt;Rec&gt;&lt;A&gt;'
        /// matches the path Root, Rec, A, while an address longer than the path never matches. On a
        /// match, an attribute search takes the attribute value from the element node and a text
        /// search takes the text node's value; each kind ignores the other kind of node.
        /// </summary>
        private bool CheckElementAddressAndGetValueXML3(List<string> completeElementAdress, DataTable dt, XmlReader xr, bool isAttribute)
        {
            foreach (DataRow drELEMENTSEARCH in dt.Rows)
            {

                string[] strElementAddress = Regex.Split(drELEMENTSEARCH["ElementAdress"].ToString().TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }), "><");
                bool boolMatchAddress = false;

                // Two indexes walk from the ends of the address and the path toward their starts,
                // one name at a time.
                int intSearchItr = strElementAddress.Count() - 1;
                int dataItr = completeElementAdress.Count() - 1;

                while (intSearchItr >= 0)
                {
                    if (dataItr < 0)
                    {
                        boolMatchAddress = false;
                        break;
                    }

                    if (strElementAddress[intSearchItr] == completeElementAdress[dataItr])
                    {
                        boolMatchAddress = true;
                    }
                    else
                    {
                        boolMatchAddress = false;
                        break;
                    }

                    intSearchItr--;
                    dataItr--;
                }

                if (boolMatchAddress)
                {
                    string strAttributeName = drELEMENTSEARCH["Attribute"].ToString().Trim();
                    if (isAttribute && strAttributeName != "")
                    {
                        drELEMENTSEARCH["Value"] = xr[strAttributeName];
                    }
                    else if (!isAttribute && strAttributeName == "")
                    {
                        // For a text node the path still ends with the enclosing element, because
                        // text nodes never change elementAddressList.
                        drELEMENTSEARCH["Value"] = xr.Value;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// Streaming reader for XML2. firstLevel and secondLevel mark whether the reader is inside
        /// a first-level and a second-level element. With only firstLevel set, level-1 searches are
        /// tried at each node; with both set, level-2 searches. A row is written at each
        /// second-level end tag with the current record number. At the first-level end tag, the
        /// level-1 values are copied into all rows of that record and then cleared. Values are
        /// found with FindXMLContent, which may move the reader forward.
        /// </summary>
        public DataTable ReadXML(string strInputFilePath, string strEncoding, DataTable dtColumnsSettings)
        {
            DataTable dtImport = new DataTable();
            DataTable dtElementSearch = new DataTable();
            dtElementSearch.Columns.Add("ElementAdress", typeof(string));
            dtElementSearch.Columns.Add("Attribute", typeof(string));
            dtElementSearch.Columns.Add("ColumnName", typeof(string));
            dtElementSearch.Columns.Add("Value", typeof(string));
            DataTable dtSecondLevelElementSearch = new DataTable();
            dtSecondLevelElementSearch.Columns.Add("ElementAdress", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("Attribute", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("ColumnName", typeof(string));
            dtSecondLevelElementSearch.Columns.Add("Value", typeof(string));

            for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
            {
                dtImport.Columns.Add(dtColumnsSettings.Rows[intI]["ColumnSetting2"].ToString());
            }

            dtImport.Columns.Add("FirstLevelIndex", typeof(int));

            for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
            {
                for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                {
                    string strFunctionName = dtColumnsSettings.Rows[intI][intY].ToString() + "                                        ";
                    if (strFunctionName.Trim() != "")
                    {
                        // Parse errors here are swallowed, so a malformed call is simply skipped,
                        // unlike in ReadXML3.
                        try
                        { 
                            if (strFunctionName.Substring(0, 11) == "XMLElement(")
                            {
                                string strNumberOfLevel = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$1");

                                string strElementName = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$2");

                                string strElementAttribute = Regex.Replace(strFunctionName.Trim(),
                                    @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$3");
                                if (strNumberOfLevel == "1")
                                {
                                    dtElementSearch.Rows.Add(strElementName, strElementAttribute, dtColumnsSettings.Rows[intI][1].ToString());
                                }
                                if (strNumberOfLevel == "2")
                                {
                                    dtSecondLevelElementSearch.Rows.Add(strElementName, strElementAttribute, dtColumnsSettings.Rows[intI][1].ToString());
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            StreamReader sr;
            if (strEncoding.Trim() != "")
            {
                sr = new StreamReader(strInputFilePath, Encoding.GetEncoding(strEncoding));
            }
            else
            {
                sr = new StreamReader(strInputFilePath);
            }

            XmlReader xr = XmlReader.Create(sr);
            int intRecordNumber = 0;
            int intLevel = 0;

            bool boolFirstLevelNameSpace = false;
            bool firstLevel = false;
            bool secondLevel = false;
            string strLastElementRead = "";
            if (strXMLCheckNameSpaceUri.Trim() != "")
            {
                boolFirstLevelNameSpace = true;
            }


            while (xr.Read())
            {
               
                

                // Tested at every node before anything else, under the same namespace rule as in
                // ReadXML3.
                if (xr.NamespaceURI == strXMLCheckNameSpaceUri)
                {
                    boolFirstLevelNameSpace = false;
                }

                // Writes a row for the pending second-level values when the node has the
                // second-level name, the last named node read had that same name, and both levels
                // are open. The values are then cleared.
                if (((strLastElementRead == xr.Name) && xr.Name == strXMLSecondLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }) && firstLevel && secondLevel))
                {
                    dtImport.Rows.Add();
                    dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                    for (int intI = 0; intI < dtSecondLevelElementSearch.Rows.Count; intI++)
                    {
                        dtImport.Rows[dtImport.Rows.Count - 1][dtSecondLevelElementSearch.Rows[intI]["ColumnName"].ToString()] = dtSecondLevelElementSearch.Rows[intI]["Value"].ToString();
                        dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                        dtSecondLevelElementSearch.Rows[intI]["Value"] = "";
                    }
                }

                // Text and whitespace nodes have an empty Name and do not change
                // strLastElementRead.
                if (xr.Name.Trim() != "")
                {
                    strLastElementRead = xr.Name;
                }
                
                // Record numbers count first-level start tags from 1, and rows written before the
                // matching end tag carry that number.
                if (xr.NodeType == XmlNodeType.Element && xr.Name == strXMLFirstLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    firstLevel = true;
                    intRecordNumber++;
                }


                
                // At the first-level end tag, all rows of the current record receive the level-1
                // values, and the values are then cleared for the next record.
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == strXMLFirstLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    firstLevel = false;
                    foreach (DataRow drImport in dtImport.Rows)
                    {
                        if (Convert.ToInt32(drImport["FirstLevelIndex"]) == intRecordNumber)
                        {
                            foreach (DataRow drElementSearch in dtElementSearch.Rows)
                            {
                                drImport[drElementSearch["ColumnName"].ToString()] = drElementSearch["Value"].ToString();
                            }
                        }
                    }

                    foreach (DataRow drElementSearch in dtElementSearch.Rows)
                    {
                        drElementSearch["Value"] = "";
                    }
                }


                
                // Entering a second-level element switches the searches to the level-2 table until
                // its end tag.
                if (xr.NodeType == XmlNodeType.Element && xr.Name == strXMLSecondLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    secondLevel = true;
                    intLevel++;
                }


                

                
                // Each second-level end tag writes one row from the level-2 values and clears
                // them. A self-closing second-level element has no end tag, so its values wait for
                // the next row that is written.
                if (xr.NodeType == XmlNodeType.EndElement && xr.Name == strXMLSecondLevelElement.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }))
                {
                    dtImport.Rows.Add();
                    dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                    for (int intI = 0; intI < dtSecondLevelElementSearch.Rows.Count; intI++)
                    {
                        dtImport.Rows[dtImport.Rows.Count - 1][dtSecondLevelElementSearch.Rows[intI]["ColumnName"].ToString()] = dtSecondLevelElementSearch.Rows[intI]["Value"].ToString();
                        dtImport.Rows[dtImport.Rows.Count - 1]["FirstLevelIndex"] = intRecordNumber;
                        dtSecondLevelElementSearch.Rows[intI]["Value"] = "";
                    }
                    secondLevel = false;
                }
                

                // A value is overwritten only when the find returns non-empty text, so an earlier
                // value survives later nodes where the address does not match.
                if (firstLevel && !secondLevel)
                {
                    foreach (DataRow drELEMENTSEARCH in dtElementSearch.Rows)
                    {
                        string strContent1 = FindXMLContent(xr, drELEMENTSEARCH["ElementAdress"].ToString(), drELEMENTSEARCH["Attribute"].ToString());

                        if (strContent1 != "")
                        {
                            drELEMENTSEARCH["Value"] = strContent1;
                        }
                    }
                }

                if (firstLevel && secondLevel)
                {
                    // FindXMLContent may advance the reader, so a value can come from a node that
                    // the outer loop then never visits itself.
                    foreach (DataRow drSECONDLEVELELEMENTSEARCH in dtSecondLevelElementSearch.Rows)
                    {
                        string strContent2 = FindXMLContent(xr, drSECONDLEVELELEMENTSEARCH["ElementAdress"].ToString(), drSECONDLEVELELEMENTSEARCH["Attribute"].ToString());

                        if (strContent2 != "")
                        {
                            drSECONDLEVELELEMENTSEARCH["Value"] = strContent2;
                        }
                    }
                }

            }
            
            sr.Close();
            xr.Close();

            if (strXMLCheckNameSpaceUri.Trim() != "" && boolFirstLevelNameSpace)
            {
                throw new Exception("Couldnt find NameSpaceUri: " + strXMLCheckNameSpaceUri.Trim());
            }

            return dtImport;
        }
        /// <summary>
        /// Tries to read the value for one address at the reader's current node. A one-name address
        /// like '&lt;A&gt;' matches only when the reader is on element A. A longer one like
        /// '&lt;Rec&gt;&lt;A&gt;' needs the reader on Rec and then walks down with
        /// ReadToDescendant, so for &lt;Rec&gt;&lt;A&gt;x&lt;/A&gt;&lt;/Rec&gt; it returns 'x'. Any
        /// mismatch returns an empty string. Read, ReadToDescendant and ReadInnerXml move the
        /// shared reader, so ReadXML continues from the new position and later searches in the same
        /// pass see that node.
        /// </summary>
        private string FindXMLContent(XmlReader xr, string strXMLInfo, string strAttributeName)
        {
            string[] names;
            // '<Rec><A>' is split into Rec and A after the outer brackets are trimmed.
            names = Regex.Split(strXMLInfo.TrimStart(new char[] { '<' }).TrimEnd(new char[] { '>' }), "><");
            string strNodeText = "";
            bool boolFoundFirst = false;


            int i = 0;
            foreach (string name in names)
            {
                // The first name of a multi-name address must be the current element; otherwise
                // the address cannot start here and nothing is read.
                if (!boolFoundFirst && names.Count() > 1)
                {
                    if (xr.NodeType == XmlNodeType.Element &&
                    xr.Name == name)
                    {
                        boolFoundFirst = true;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    if (names.Count() == 1 && xr.NodeType == XmlNodeType.Element &&
                    xr.Name == name)
                    {
                        // With an attribute name, its value is returned. If the element has
                        // attributes but none was asked for, the reader steps to the next node and
                        // returns its trimmed value. Otherwise ReadInnerXml returns the content,
                        // including any child markup, and leaves the reader after the element.
                        if (strAttributeName != "")
                        {
                            strNodeText = xr[strAttributeName];
                        }
                        else if (xr.HasAttributes)
                        {
                            if (xr.Read())
                            {
                                strNodeText = xr.Value.Trim();
                            }
                        }
                        else
                        {
                            strNodeText = xr.ReadInnerXml();
                        }

                        return strNodeText;
                    }

                    if (boolFoundFirst)
                    {
                        // ReadToDescendant moves the reader to the next descendant with that name
                        // or returns false, and then the address is given up.
                        if (!xr.ReadToDescendant(name))
                        {
                            return "";
                        }

                        // Only the last name of the address yields a value, read in the same three
                        // ways as above.
                        if ((names.Count() - 1) == i)
                        {
                            if (strAttributeName != "")
                            {
                                strNodeText = xr[strAttributeName];
                            }
                            else if (xr.HasAttributes)
                            {
                                if (xr.Read())
                                {
                                    strNodeText = xr.Value.Trim();
                                }
                            }
                            else
                            {
                                strNodeText = xr.ReadInnerXml();
                            }
                        }
                    }
                }

                i++;
            }
            return strNodeText;
        }

        /// <summary>
        /// Runs strScript on SQL Server and fills a new table with the result. On any failure the
        /// error is recorded and, unless silent, shown in a message box, and the table is returned
        /// as far as it was filled, usually empty, instead of throwing. The three database loaders
        /// below follow the same steps with the ODBC, OLE DB and Npgsql classes.
        /// </summary>
        private DataTable ImportFromSQL(string strConnectionString, string strScript)
        {
            DataTable dtImport = new DataTable();
            try
            {
                SqlConnection myConn = new SqlConnection(strConnectionString);
                SqlCommand myCommand = new SqlCommand(strScript, myConn);
                myConn.Open();
                // The connection is already open, so Fill leaves it open and the explicit Close
                // follows.
                SqlDataAdapter da = new SqlDataAdapter(myCommand);
                da.Fill(dtImport);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception err)
            {
                boolErrorMessage = true;
                strErrorMessage += "ImportFromSQL: \r\n" + err.Message + "\r\n";
                if (!boolSilentErrorMessage)
                {
                    MessageBox.Show("ImportFromSQL:\r\n" +
                        err.Message, "Error");
                }       
            }
            return dtImport;
            
        }
        /// <summary>
        /// Same steps through the System.Data.Odbc classes.
        /// </summary>
        private DataTable ImportFromODBC(string strConnectionString, string strScript)
        {
            DataTable dtImport = new DataTable();
            try
            {
                OdbcConnection myConn = new OdbcConnection(strConnectionString);
                OdbcCommand myCommand = new OdbcCommand(strScript, myConn);
                myConn.Open();
                OdbcDataAdapter da = new OdbcDataAdapter(myCommand);
                da.Fill(dtImport);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception err)
            {
                boolErrorMessage = true;
                strErrorMessage += "ImportFromODBC: \r\n" + err.Message + "\r\n";
                if (!boolSilentErrorMessage)
                {
                    MessageBox.Show("ImportFromODBC:\r\n" +
                        err.Message, "Error");
                }
            }
            return dtImport;

        }
        /// <summary>
        /// Same steps through the System.Data.OleDb classes; the connection string names the
        /// provider.
        /// </summary>
        private DataTable ImportFromOleDb(string strConnectionString, string strScript)
        {
            DataTable dtImport = new DataTable();
            try
            {
                OleDbConnection myConn = new OleDbConnection(strConnectionString);
                OleDbCommand myCommand = new OleDbCommand(strScript, myConn);
                myConn.Open();
                OleDbDataAdapter da = new OleDbDataAdapter(myCommand);
                da.Fill(dtImport);
                myConn.Close();
                da.Dispose();
            }
            catch (Exception err)
            {
                boolErrorMessage = true;
                strErrorMessage += "ImportFromOleDb: \r\n" + err.Message + "\r\n";
                if (!boolSilentErrorMessage)
                {
                    MessageBox.Show("ImportFromOleDb:\r\n" +
                        err.Message, "Error");
                }
            }
            return dtImport;

        }

        /// <summary>
        /// Same steps through Npgsql for PostgreSQL.
        /// </summary>
        private DataTable ImportFromNpg(string strConnectionString, string strScript)
        {
            DataTable dtImport = new DataTable();
            try
            {
                NpgsqlConnection conn = new NpgsqlConnection(strConnectionString);
                NpgsqlCommand cmd = new NpgsqlCommand(strScript, conn);
                conn.Open();
                NpgsqlDataAdapter da = new NpgsqlDataAdapter(cmd);
                da.Fill(dtImport);
                conn.Close();
                da.Dispose();
            }
            catch (Exception err)
            {
                boolErrorMessage = true;
                strErrorMessage += "ImportFromNpg: \r\n" + err.Message + "\r\n";
                if (!boolSilentErrorMessage)
                {
                    MessageBox.Show("ImportFromNpg:\r\n" +
                        err.Message, "Error");
                }
            }
            return dtImport;
        }

        /// <summary>
        /// Applies the function calls from the column rows to the imported table in a fixed order
        /// of phases. First unused settings columns are dropped and function names listed. Then
        /// come SReplace, the Collect family, the per-row functions, the number and date formats,
        /// PKSumTotal and PKSumGroup, and finally EndExcludeRow, EndMerge and EndIfITFC. Each
        /// settings row acts on the output column named in its item 2, and its calls run left to
        /// right, each seeing the previous result. Any error records a message, shows it unless
        /// silent, and ends RunFunctions with the table as processed so far.
        /// </summary>
        public DataTable RunFunctions(DataTable dtImport, DataTable dtColumnsSettings)
        {

            List<string> FunctionsList = new List<string>();
            //First check if there are any colums without functions that should be deleted.
            for (int intX = 2; intX < dtColumnsSettings.Columns.Count; intX++)
            {
                // Starts as true and becomes false as soon as any settings row has text in this
                // column.
                bool boolColumnDelete = true;
                for (int intI = 0; intI < dtColumnsSettings.Rows.Count; intI++)
                {
                    if (dtColumnsSettings.Rows[intI][intX].ToString().Trim() != "")
                    {
                        // The column that is last when it is checked is kept but not listed. For
                        // the types sorted in Import, this is the Sort column, whose padded
                        // numbers are not function calls.
                        if (intX != dtColumnsSettings.Columns.Count - 1)
                        {
                            string strFunctionName = dtColumnsSettings.Rows[intI][intX].ToString().Trim();
                            if (strFunctionName.Contains("("))
                            {
                                // Reduces a call to its name up to the first "(". For example
                                // "Collect(Text,0,5,...)" gives "Collect(". FunctionsList is used
                                // only to decide whether a phase runs at all.
                                strFunctionName = Regex.Replace(strFunctionName, @"(.+?[(]).+", "$1");
                            }
                            // FunctionsList gets one entry per call, duplicates included; it is
                            // only ever read with Contains.
                            FunctionsList.Add(strFunctionName);
                        }
                        boolColumnDelete = false;
                    }
                }
                if (boolColumnDelete)
                {
                    // Removing a column shifts the next one into index intX, so intX is stepped
                    // back to test that index again.
                    dtColumnsSettings.Columns.RemoveAt(intX);
                    dtColumnsSettings.AcceptChanges();
                    intX--;
                }
            }
            dtColumnsSettings.AcceptChanges();
            int intI2 = 0;
            // SReplace runs first over every row, so the Collect and row functions below see the
            // replaced text.
            if (FunctionsList.Contains("SReplace("))
            {
                //<ROWS>
                for (intI2 = 0; intI2 < dtImport.Rows.Count; intI2++)
                {
                    for (int intI4 = 0; intI4 < dtColumnsSettings.Rows.Count; intI4++)
                    {
                        for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                        {
                            if (intI2 >= dtImport.Rows.Count)
                            {
                                break;
                            }
                            string strContent = "";
                            try
                            {
                                // Reading a column that is not in the table throws; the catch then
                                // skips the remaining calls of this settings row for this data
                                // row.
                                strContent = dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString();
                            }
                            catch
                            {
                                dtImport.AcceptChanges();
                                break;
                            }
                            // Calls are padded with 40 spaces so the Substring(0, n) prefix tests
                            // in every phase never run past a short call, for example a
                            // 6-character 'Trim()' tested against a 16-character prefix. The
                            // padding is trimmed off again before a call is parsed.
                            string strFunctionName = dtColumnsSettings.Rows[intI4][intY].ToString() + "                                        ";
                            if (strFunctionName.Trim() != "")
                            {
                                try
                                {
                                    if (strFunctionName.Substring(0, 9) == "SReplace(")
                                    {
                                        // The cell is written back at once and strContent is read
                                        // again for the next call, so several SReplace calls in
                                        // one settings row chain.
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = SReplace(strFunctionName.Trim(), strContent);
                                    }
                                }
                                catch (Exception err)
                                {
                                    boolErrorMessage = true;
                                    strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                    if (!boolSilentErrorMessage)
                                    {
                                        MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                            err.Message, "Error");
                                    }
                                    return dtImport;
                                }
                            }
                        }
                        //</COLUMNS>
                    }
                    // Application.DoEvents lets the form process pending window messages during
                    // long runs; each phase calls it.
                    System.Windows.Forms.Application.DoEvents();
                    //</ROWS>
                }
            }

            int intI5 = 0;

            // Each Collect function fills the output column of its settings row for the whole
            // table in one call. This phase therefore loops over settings rows and function
            // columns, not over data rows.
            if (FunctionsList.Contains("Collect(") || FunctionsList.Contains("CollectAndBreak(") ||
                FunctionsList.Contains("CollectEOF(") || FunctionsList.Contains("CollectAndBreakEOF(") ||
                FunctionsList.Contains("CollectRow(") || FunctionsList.Contains("CollectRowEOF("))
            {
                //<COLUMNS>
                for (; intI5 < dtColumnsSettings.Rows.Count; intI5++)
                {

                    for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                    {
                        string strFunctionName = dtColumnsSettings.Rows[intI5][intY].ToString() + "                                        ";
                        if (strFunctionName.Trim() != "")
                        {
                            try
                            {
                                // The prefixes differ early enough that at most one of the six
                                // tests matches: 'Collect(' does not match 'CollectAndBreak('
                                // because their eighth characters differ.
                                if (strFunctionName.Substring(0, 8) == "Collect(")
                                {
                                    // The target column is the settings row's ColumnSetting2; the
                                    // function reads its source and condition columns from the
                                    // call itself.
                                    Collect(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 16) == "CollectAndBreak(")
                                {
                                    CollectAndBreak(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 11) == "CollectEOF(")
                                {
                                    CollectEOF(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 19) == "CollectAndBreakEOF(")
                                {
                                    CollectAndBreakEOF(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 11) == "CollectRow(")
                                {
                                    CollectRow(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 14) == "CollectRowEOF(")
                                {
                                    CollectRowEOF(strFunctionName.Trim(), dtImport, dtColumnsSettings.Rows[intI5]["ColumnSetting2"].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Command: " + strFunctionName.Trim() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Command: " + strFunctionName.Trim() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                }
                //</COLUMNS>
            }


            //<MainProcess>
            bool boolContinueRow = false;
            // Row loop with no increment in its header: intI2 advances at the bottom only when no
            // row was excluded in this pass. After ExcludeRow deletes a row, boolContinueRow skips
            // every further call in the pass. The next pass starts again at the same index, where
            // the following row has moved up.
            for (intI2 = 0; intI2 < dtImport.Rows.Count; )
            {
                
                for (int intI4 = 0; intI4 < dtColumnsSettings.Rows.Count; intI4++)
                {
                    for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                    {
                        if (intI2 >= dtImport.Rows.Count)
                        {
                            break;
                        }
                        string strContent = "";
                        try
                        {
                            // A row marked deleted by ExcludeRow is still in Rows. AcceptChanges
                            // on it removes it, so the following row moves into intI2; this can
                            // already happen on the next function column of the same pass. The
                            // length check afterwards stops at the end of the table when the
                            // deleted row was the last one.
                            while (dtImport.Rows[intI2].RowState == DataRowState.Deleted)
                            {
                                dtImport.Rows[intI2].AcceptChanges();
                                if (intI2 >= dtImport.Rows.Count)
                                {
                                    break;
                                }
                            }
                            if (intI2 >= dtImport.Rows.Count)
                            {
                                break;
                            }
                            // The cell is read again for each call, so each call works on the
                            // previous call's output. Trim() followed by PadLeft(5, '0') in the
                            // next item turns ' 12 ' into '00012'.
                            strContent = dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString();
                        }
                        catch
                        {
                            dtImport.AcceptChanges();
                            break;
                        }
                        string strFunctionName = dtColumnsSettings.Rows[intI4][intY].ToString() + "                                        ";
                        if (strFunctionName.Trim() != "")
                        {
                            try
                            {
                                // ExcludeRow tests the current cell. On true, the row is deleted
                                // and the remaining calls of this pass are skipped.
                                if (strFunctionName.Substring(0, 11) == "ExcludeRow(" && !boolContinueRow)
                                {
                                    if (ExcludeRow(strFunctionName.Trim(), dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString()))
                                    {
                                        // Delete only marks the row; the check at the top of the
                                        // loop removes it.
                                        dtImport.Rows[intI2].Delete();
                                        boolContinueRow = true;
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "ExcludeRow, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("ExcludeRow, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // Every row function is tried in turn against the padded call, and
                                // at most one prefix matches. 'Replace(' does not match
                                // 'SReplace(', and 'If(' does not match 'IfITFC(' because their
                                // third characters differ.
                                if ((strFunctionName.Substring(0, 8) == "Replace(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = Replace(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Replace, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Replace, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 6) == "Today(") && !boolContinueRow)
                                {
                                    // Today() ignores the cell and writes the current date as a
                                    // short date string in the current culture.
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = DateTime.Today.ToShortDateString();
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Today, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Today, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 9) == "AddRight(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = AddRight(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "AddRight, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("AddRight, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 8) == "AddLeft(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = AddLeft(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "AddLeft, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("AddLeft, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // Trim(), ToUpper() and ToLower() must be written with nothing
                                // between the parentheses, since the whole text including ')' is
                                // the prefix.
                                if ((strFunctionName.Substring(0, 6) == "Trim()") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] =
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString().Trim();
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Trim, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Trim, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 10) == "TrimStart(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = TrimStart(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "TrimStart, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("TrimStart, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 8) == "TrimEnd(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = TrimEnd(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "TrimEnd, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("TrimEnd, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 8) == "PadLeft(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = PadLeft(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "PadLeft, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("PadLeft, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 9) == "PadRight(") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = PadRight(strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "PadRight, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("PadRight, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 9) == "ToUpper()") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] =
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString().ToUpper();
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "ToUpper, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("ToUpper, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 9) == "ToLower()") && !boolContinueRow)
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] =
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString().ToLower();
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "ToLower, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("ToLower, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // The source is padded to start plus length before cutting, so a
                                // short value gives trailing spaces instead of an exception: 'AB'
                                // with start 1 and length 3 becomes 'AB  ' and yields 'B  '.
                                // Substring(Col, s, n) reads from column Col; Substring(s, n)
                                // reads from the cell itself.
                                if ((strFunctionName.Substring(0, 10) == "Substring(") && !boolContinueRow)
                                {
                                    string strColumnOriginal;
                                    int intStartPos;
                                    int intNumberOfPos;
                                    Substring(strFunctionName.Trim(), strContent, out strColumnOriginal, out intStartPos, out intNumberOfPos);
                                    if (strColumnOriginal == "")
                                    {
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] =
                                            dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString().PadRight(intStartPos + intNumberOfPos, ' ').Substring(intStartPos, intNumberOfPos);
                                    }
                                    else
                                    {
                                        dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] =
                                            dtImport.Rows[intI2][strColumnOriginal].ToString().PadRight(intStartPos + intNumberOfPos, ' ').Substring(intStartPos, intNumberOfPos);
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Substring, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Substring, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // Merge(ColA + ColB, ' - ') writes ColA's value, ' - ' and ColB's
                                // value into the cell. The names are looked up in the current row,
                                // so a missing column throws and ends RunFunctions with a Merge
                                // error.
                                if ((strFunctionName.Substring(0, 6) == "Merge(") && !boolContinueRow)
                                {
                                    string strMergeCharacters = "";
                                    string[] strCSplit = Merge(strFunctionName.Trim(), strContent, out strMergeCharacters);
                                    string strTemp = "";
                                    for (int intX = 0; intX < strCSplit.Length; intX++)
                                    {
                                        if (intX == 0)
                                        {
                                            strTemp =  dtImport.Rows[intI2][strCSplit[intX]].ToString();
                                        }
                                        else
                                        {
                                            strTemp =  strTemp + strMergeCharacters + dtImport.Rows[intI2][strCSplit[intX]].ToString();
                                        }
                                    }
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strTemp;
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Merge, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Merge, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 8) == "Compare(") && !boolContinueRow)
                                {
                                    // Compare writes directly into the row and returns nothing.
                                    Compare(dtImport.Rows[intI2], strFunctionName.Trim(), dtColumnsSettings.Rows[intI4][1].ToString());
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Compare, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Compare, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // IfITFC(EQUAL, Ref, 0, 2, 'LB', Col1&Col2): when the first two
                                // characters of Ref are 'LB', the cell becomes Col1's value
                                // followed directly by Col2's. NOT EQUAL reverses the test. The
                                // tested slice is padded like Substring above.
                                if ((strFunctionName.Substring(0, 7) == "IfITFC(") && !boolContinueRow)
                                {
                                    string strCondition = "";
                                    string strEqualColumnName = "";
                                    int intEqualStartPos = 0;
                                    int intEqualNumberOfPos = 0;
                                    string strEqualSearchText = "";
                                    string[] strInsertSplitt = { };
                                    if (IfITFC(strFunctionName.Trim(), out strCondition, out strEqualColumnName, out intEqualStartPos, out intEqualNumberOfPos,
                                        out strEqualSearchText, out strInsertSplitt))
                                    {
                                        if (strCondition.Trim() == "EQUAL")
                                        {
                                            if (dtImport.Rows[intI2][strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) == strEqualSearchText)
                                            {
                                                string strTemp = "";
                                                for (int intX = 0; intX < strInsertSplitt.Count(); intX++)
                                                {
                                                    if (intX == 0)
                                                    {
                                                        strTemp =  dtImport.Rows[intI2][strInsertSplitt[intX]].ToString();
                                                    }
                                                    else
                                                    {
                                                        strTemp =  strTemp +  dtImport.Rows[intI2][strInsertSplitt[intX]].ToString();
                                                    }

                                                }
                                                dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strTemp;
                                            }

                                        }
                                        else if (strCondition.Trim() == "NOT EQUAL")
                                        {
                                            if (dtImport.Rows[intI2][strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) != strEqualSearchText)
                                            {
                                                string strTemp = "";
                                                for (int intX = 0; intX < strInsertSplitt.Count(); intX++)
                                                {
                                                    if (intX == 0)
                                                    {
                                                        strTemp =  dtImport.Rows[intI2][strInsertSplitt[intX]].ToString();
                                                    }
                                                    else
                                                    {
                                                        strTemp = strTemp + dtImport.Rows[intI2][strInsertSplitt[intX]].ToString();
                                                    }
                                                }
                                                dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strTemp;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "IfITFC, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("IfITFC, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }

                            try
                            {
                                // If(...) uses the same test but writes the quoted text instead of
                                // column values; when the test fails the cell is left unchanged.
                                if ((strFunctionName.Substring(0, 3) == "If(") && !boolContinueRow)
                                {
                                    string strCondition = "";
                                    string strEqualColumnName = "";
                                    int intEqualStartPos = 0;
                                    int intEqualNumberOfPos = 0;
                                    string strEqualSearchText = "";
                                    string strInsertText = "";
                                    if (If(strFunctionName.Trim(), out strCondition, out strEqualColumnName, out intEqualStartPos, out intEqualNumberOfPos,
                                        out strEqualSearchText, out strInsertText))
                                    {
                                        if (strCondition.Trim() == "EQUAL")
                                        {
                                            if (dtImport.Rows[intI2][strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) == strEqualSearchText)
                                            {
                                                dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strInsertText;
                                            }

                                        }
                                        else if (strCondition.Trim() == "NOT EQUAL")
                                        {
                                            if (dtImport.Rows[intI2][strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) != strEqualSearchText)
                                            {
                                                dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strInsertText;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "If, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("If, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // RegEx(Col, 'pattern', 'template') matches Col's value with
                                // Singleline and replaces $1, $2 and so on in the template with
                                // the groups, then writes the template into the cell.
                                // '(\d+)-(\d+)' with '$2/$1' turns '12-34' into '34/12'. The
                                // template is edited in place at each match, so the first match's
                                // groups fill its markers. Without any match the cell keeps its
                                // value.
                                if ((strFunctionName.Substring(0, 6) == "RegEx(") && !boolContinueRow)
                                {
                                    string strInputColumn = "";
                                    string strPPattern = "";
                                    string strReplacement = "";
                                    if (RegEx(strFunctionName.Trim(),out strInputColumn,out strPPattern,out strReplacement))
                                    {
                                        var boolRegexMatchSucess = false;
                                        foreach (Match oneMatch in Regex.Matches(dtImport.Rows[intI2][strInputColumn].ToString(), strPPattern, RegexOptions.Singleline))
                                        {
                                            if (oneMatch.Success)
                                            {
                                                boolRegexMatchSucess = true;

                                                for (int i = 1; i < oneMatch.Groups.Count; ++i)
                                                {
                                                    strReplacement = strReplacement.Replace("$" + i.ToString(), oneMatch.Groups[i].Value);
                                                }
                                            }
                                        }
                                        if (boolRegexMatchSucess)
                                        {
                                            dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = strReplacement;
                                        }
                                    }
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "RegEx, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("RegEx, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }

                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                    //</COLUMNS>
                }
                // After an exclusion intI2 stays in place so the next pass processes the row that
                // moved up; otherwise it moves on.
                if (boolContinueRow)
                {
                    boolContinueRow = false;
                }
                else
                {
                    intI2++;
                }
                //</ROWS>
            }
            //</MainProcess>

            //<COLUMNS>
            for (intI2 = 0; intI2 < dtImport.Rows.Count; intI2++)
            {
                // Formatting phase. It runs after the row functions, so FormatNumeric, FormatDate,
                // FormatPeriod, Multiply, Calculate and Round see merged, replaced and conditional
                // values. Rows excluded earlier have been removed by now, so no deleted-row check
                // is made.
                for (int intI4 = 0; intI4 < dtColumnsSettings.Rows.Count; intI4++)
                {

                    for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                    {

                        // Read fresh for each call, so formatting calls chain like the row
                        // functions.
                        string strContent = dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString();

                        string strFunctionName = dtColumnsSettings.Rows[intI4][intY].ToString() + "                                        ";
                        if (strFunctionName.Trim() != "" && strFunctionName.Trim() != "")
                        {
                            try
                            {
                                // FormatNumeric(',', ' ') treats the first character as the
                                // decimal sign and removes the second: '1 234,50' becomes
                                // '1234.50' when the current culture uses a point.
                                if ((strFunctionName.Substring(0, 14) == "FormatNumeric("))
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = FormatNumeric(
                                        strFunctionName.Trim(), strContent);
                                }

                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "FormatNumeric, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("FormatNumeric, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 11) == "FormatDate("))
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = FormatDate(
                                        strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "FormatDate, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("FormatDate, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 13) == "FormatPeriod("))
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = FormatPeriod(
                                        strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "FormatPeriod, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("FormatPeriod, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if ((strFunctionName.Substring(0, 9) == "Multiply("))
                                {
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = Multiply(
                                        strFunctionName.Trim(), strContent);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Multiply, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Multiply, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // Calculate(ColA, ColB, op), with op one of * / + -. Blank
                                // operands count as 0, values are parsed in the current culture,
                                // and the decimal result is written as text; '10' and '3' with '*'
                                // give '30'. Dividing by a zero or blank ColB throws and ends
                                // RunFunctions with a Calculate error.
                                if ((strFunctionName.Substring(0, 10) == "Calculate("))
                                {
                                    string strColumn1;
                                    string strColumn2;
                                    string strArithmetic;

                                    decimal decResult = 0;
                                    Calculate(strFunctionName.Trim(), strContent, out strColumn1, out strColumn2, out strArithmetic);
                                    if (strArithmetic != "*" && strArithmetic != "/" && strArithmetic != "+" && strArithmetic != "-")
                                    {
                                        throw new Exception("Allowed arithmetic operation is: /, *, - or +");
                                    }

                                    decimal decA = 0;
                                    decimal decB = 0;
                                    string strA = dtImport.Rows[intI2][strColumn1].ToString().Trim();
                                    string strB = dtImport.Rows[intI2][strColumn2].ToString().Trim();
                                    if (strA == "")
                                    {
                                        decA = 0;
                                    }
                                    else
                                    {
                                        decA = Convert.ToDecimal(strA);
                                    }
                                    if (strB == "")
                                    {
                                        decB = 0;
                                    }
                                    else
                                    {
                                        decB = Convert.ToDecimal(strB);
                                    }
                                    if (strArithmetic == "*")
                                    {
                                        decResult = decA * decB;
                                    }
                                    if (strArithmetic == "/")
                                    {
                                        decResult = decA / decB;
                                    }
                                    if (strArithmetic == "+")
                                    {
                                        decResult = decA + decB;
                                    }
                                    if (strArithmetic == "-")
                                    {
                                        decResult = decA - decB;
                                    }
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = Convert.ToString(decResult);

                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Calculate, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Calculate, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                // Round(Col, digits, 'ToEven'|'AwayFromZero') rounds Col's value
                                // into this cell. 2.345 to 2 digits is 2.34 with ToEven and 2.35
                                // with AwayFromZero, in a culture that reads '.' as the decimal
                                // sign. A call that does not match leaves strColumn empty and
                                // throws.
                                if ((strFunctionName.Substring(0, 6) == "Round("))
                                {
                                    string strColumn;
                                    int intNumberOfDecimals = 2;
                                    MidpointRounding mr = MidpointRounding.ToEven;
                                    RoundNumeric(strFunctionName.Trim(), out strColumn, out intNumberOfDecimals, out mr);
                                    if (strColumn == "")
                                    {
                                        throw new Exception("Incorrect parameters in the Round() function");
                                    }
                                    decimal decResult = Math.Round(Convert.ToDecimal(dtImport.Rows[intI2][strColumn].ToString().Trim()), intNumberOfDecimals,mr);
                                    dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()] = Convert.ToString(decResult);

                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "Round, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("Round, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }

                        }
                    }
                    //</COLUMNS>
                }
                System.Windows.Forms.Application.DoEvents();
                //</ROWS>
            }

            int intI3 = 0;

            // The sum functions run once per call over the whole table. They return it, possibly
            // as a new sorted table, which replaces dtImport. They need the columns Amount, Date1,
            // Account, Ref and Text.
            if (FunctionsList.Contains("PKSumTotal(") || FunctionsList.Contains("PKSumGroup("))
            {
                //<COLUMNS>
                for (; intI3 < dtColumnsSettings.Rows.Count; intI3++)
                {

                    for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                    {
                        string strFunctionName = dtColumnsSettings.Rows[intI3][intY].ToString() + "                                        ";
                        if (strFunctionName.Trim() != "")
                        {
                            try
                            {
                                if (strFunctionName.Substring(0, 11) == "PKSumTotal(")
                                {
                                    dtImport = SumTotal(strFunctionName.Trim(), dtImport);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "PKSumTotal: \r\n" + err.Message;
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("PKSumTotal: \r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                            try
                            {
                                if (strFunctionName.Substring(0, 11) == "PKSumGroup(")
                                {
                                    dtImport = SumGroup(strFunctionName.Trim(), dtImport);
                                }
                            }
                            catch (Exception err)
                            {
                                boolErrorMessage = true;
                                strErrorMessage += "PKSumGroup: \r\n" + err.Message;
                                if (!boolSilentErrorMessage)
                                {
                                    MessageBox.Show("PKSumGroup: \r\n" +
                                        err.Message, "Error");
                                }
                                return dtImport;
                            }
                        }
                    }
                    System.Windows.Forms.Application.DoEvents();
                    //</COLUMNS>
                }
            }

            intI2 = 0;
            boolContinueRow = false;
            // Set when EndExcludeRow deletes a row, so the deletions are committed once after the
            // loop.
            bool boolDoDTCommit = false;

            // The End functions run last, after the sums, so they also act on the summary rows.
            if (FunctionsList.Contains("EndExcludeRow(") || FunctionsList.Contains("EndMerge(") || FunctionsList.Contains("EndIfITFC("))
            {
                //<MainProcess>
                for (intI2 = 0; intI2 < dtImport.Rows.Count; )
                {

                    for (int intI4 = 0; intI4 < dtColumnsSettings.Rows.Count; intI4++)
                    {
                        for (int intY = 2; intY < dtColumnsSettings.Columns.Count; intY++)
                        {
                            if (intI2 >= dtImport.Rows.Count)
                            {
                                break;
                            }
                            string strContent;
                            try
                            {
                                // Rows deleted in this phase stay in Rows in the Deleted state
                                // until the commit below, so indexes do not shift. The repeat pass
                                // over a deleted row breaks out for every settings row, and since
                                // boolContinueRow was reset, the index then moves on.
                                if (dtImport.Rows[intI2].RowState == DataRowState.Deleted)
                                {
                                    break;
                                }
                                strContent = dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString();
                            }
                            catch
                            {
                                dtImport.AcceptChanges();
                                break;
                            }
                            string strFunctionName = dtColumnsSettings.Rows[intI4][intY].ToString() + "                                        ";
                            if (strFunctionName.Trim() != "")
                            {
                                //EndExcludeRow()
                                try
                                {
                                    // EndExcludeRow follows the same rules as ExcludeRow.
                                    if ((strFunctionName.Substring(0, 14) == "EndExcludeRow(") && !boolContinueRow)
                                    {
                                        if (EndExcludeRow(strFunctionName.Trim(), dtImport.Rows[intI2][dtColumnsSettings.Rows[intI4][1].ToString()].ToString()))
                                        {
                                            dtImport.Rows[intI2].Delete();
                                            boolContinueRow = true;
                                            boolDoDTCommit = true;
                                        }
                                    }
                                }
                                catch (Exception err)
                                {
                                    boolErrorMessage = true;
                                    strErrorMessage += "EndExcludeRow, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                    if (!boolSilentErrorMessage)
                                    {
                                        MessageBox.Show("EndExcludeRow, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                            err.Message, "Error");
                                    }
                                    return dtImport;
                                }

                                //EndMerge()
                                try
                                {
                                    if ((strFunctionName.Substring(0, 9) == "EndMerge(") && !boolContinueRow)
                                    {
                                        // EndMerge and EndIfITFC write into the row they are
                                        // given, so they return nothing.
                                        EndMerge(dtImport.Rows[intI2], strFunctionName.Trim(), dtColumnsSettings.Rows[intI4][1].ToString());
                                    }
                                }
                                catch (Exception err)
                                {
                                    boolErrorMessage = true;
                                    strErrorMessage += "EndMerge, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                    if (!boolSilentErrorMessage)
                                    {
                                        MessageBox.Show("EndMerge, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                            err.Message, "Error");
                                    }
                                    return dtImport;
                                }

                                //EndIfITFC()
                                try
                                {
                                    if ((strFunctionName.Substring(0, 10) == "EndIfITFC(") && !boolContinueRow)
                                    {
                                        EndIfITFC(dtImport.Rows[intI2], strFunctionName.Trim(), dtColumnsSettings.Rows[intI4][1].ToString());
                                    }
                                }
                                catch (Exception err)
                                {
                                    boolErrorMessage = true;
                                    strErrorMessage += "EndIfITFC, Row: " + (intI2 + 1).ToString() + "\r\n" + err.Message + "\r\n";
                                    if (!boolSilentErrorMessage)
                                    {
                                        MessageBox.Show("EndIfITFC, Row: " + (intI2 + 1).ToString() + "\r\n" +
                                            err.Message, "Error");
                                    }
                                    return dtImport;
                                }
                            }
                        }
                        //</COLUMNS>
                    }
                    System.Windows.Forms.Application.DoEvents();
                    if (boolContinueRow)
                    {
                        boolContinueRow = false;
                    }
                    else
                    {
                        intI2++;
                    }
                    //</ROWS>
                }
                //</MainProcess>
            }
            // AcceptChanges removes the rows that EndExcludeRow marked as deleted.
            if (boolDoDTCommit)
            {
                dtImport.AcceptChanges();
            }
            return dtImport;
        }

        /// <summary>
        /// PKSumTotal(sign, 'text', T|L, 'account'[, deleteOthers, 'prefix']) adds one row holding
        /// the sum of Amount over all rows. sign True negates the sum, and 'text' goes into Ref and
        /// Text. T dates the row today; L sorts by Date1 and copies the last row's Date1. A
        /// non-empty account is used as Account, otherwise the last row's Account, in both cases
        /// after the prefix. With deleteOthers True, only the new row remains. Amounts 100 and -30
        /// give 70, or -70 with sign True.
        /// </summary>
        public DataTable SumTotal(string strCommand, DataTable dtImport)
        {
            if (dtImport.Rows.Count == 0)
            {
                return dtImport;
            }

            // Temporary marker column: the new row gets true and every existing row DBNull, which
            // is how the delete step tells them apart. It is removed before returning.
            dtImport.Columns.Add("___PK__SUM__TEMP__", typeof(bool));
            bool boolDeleteOldRows = false;
            string strConvertSign = "";
            string strOption1 = "";
            string strOption2 = "";
            string strOption3 = "";
            string strAccount = "";
            decimal decSum = 0;
            string pattern = @"^PKSumTotal[(]\s*((?:True|False))\s*[,]\s*['](.{1,100})[']\s*[,]\s*((?:T|L))\s*[,]\s*['](.{0,100})[']\s*,\s*((?:True|False))\s*[,]\s*['](.{0,100})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strConvertSign = oneMatch.Groups[1].Value;
                strOption1 = oneMatch.Groups[2].Value;
                strOption2 = oneMatch.Groups[3].Value;
                strOption3 = oneMatch.Groups[4].Value;
                boolDeleteOldRows = Convert.ToBoolean(oneMatch.Groups[5].Value);
                strAccount = oneMatch.Groups[6].Value;
            }
            // The six-argument form is tried first. The four-argument form leaves deleteOthers
            // false and the prefix empty.
            if(oListMatches.Count == 0)
            {
                pattern = @"^PKSumTotal[(]\s*((?:True|False))\s*[,]\s*['](.{1,100})[']\s*[,]\s*((?:T|L))\s*[,]\s*['](.{0,100})[']\s*[)]$";
                oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
                foreach (Match oneMatch in oListMatches)
                {
                    strConvertSign = oneMatch.Groups[1].Value;
                    strOption1 = oneMatch.Groups[2].Value;
                    strOption2 = oneMatch.Groups[3].Value;
                    strOption3 = oneMatch.Groups[4].Value;
                }
            }

            // No form matched, so the table is returned unchanged without a sum row.
            if (strConvertSign == "")
            {
                dtImport.Columns.Remove("___PK__SUM__TEMP__");
                return dtImport;
            }
            if(strOption2 == "L")
            {
                DataView dv = dtImport.DefaultView;
                // The sort follows Date1's column type; for the text columns the file loaders
                // create, this is character order.
                dv.Sort = "Date1 asc";
                dtImport = dv.ToTable();
            }

            
            foreach (DataRow drDataRow in dtImport.Rows)
            {
               
                string tempStr = drDataRow["Amount"].ToString().Trim();
                
                // Every row must hold a number in Amount in the current culture. A blank or
                // non-numeric value throws, and RunFunctions reports a PKSumTotal error.
                decSum += Convert.ToDecimal(tempStr);
            }
            if (strConvertSign == "True")
            {
                decSum = decSum * (-1);
            }
            DataRow drTempRow = dtImport.NewRow();
            // With L the table was just sorted, so the last row has the highest Date1 in that
            // order. Date2, when present, gets the same value. With T both get today's short date.
            if (strOption2 == "L")
            {
                drTempRow["Date1"] = dtImport.Rows[dtImport.Rows.Count - 1]["Date1"].ToString();
                if (dtImport.Columns.Contains("Date2"))
                {
                    drTempRow["Date2"] = dtImport.Rows[dtImport.Rows.Count - 1]["Date1"].ToString();
                }
            }
            else
            {
                drTempRow["Date1"] = DateTime.Today.ToShortDateString();
                if (dtImport.Columns.Contains("Date2"))
                {
                    drTempRow["Date2"] = DateTime.Today.ToShortDateString();
                }
            }
            if (strOption3.Trim() != "")
            {
                // strAccount is the prefix from the long form; the short form leaves it empty.
                drTempRow["Account"] = strAccount + strOption3.Trim();
            }
            else
            {
                drTempRow["Account"] = strAccount + dtImport.Rows[dtImport.Rows.Count - 1]["Account"].ToString();
            }
            drTempRow["Amount"] = Convert.ToString(decSum);
            drTempRow["Ref"] = strOption1;
            drTempRow["Text"] = strOption1;
            // Entity and Period are copied from the last row only when those columns exist.
            if (dtImport.Columns.Contains("Entity"))
            {
                drTempRow["Entity"] = dtImport.Rows[dtImport.Rows.Count - 1]["Entity"].ToString();
            }
            if (dtImport.Columns.Contains("Period"))
            {
                drTempRow["Period"] = dtImport.Rows[dtImport.Rows.Count - 1]["Period"].ToString();
            }
            drTempRow["___PK__SUM__TEMP__"] = true;
            dtImport.Rows.Add(drTempRow);

            if (boolDeleteOldRows)
            {
                // Walks backwards so deleting a row does not disturb the indexes still to be
                // visited.
                for (int i = dtImport.Rows.Count - 1; i >= 0; i--) if (dtImport.Rows[i]["___PK__SUM__TEMP__"] == System.DBNull.Value) dtImport.Rows[i].Delete();
            }

            dtImport.Columns.Remove("___PK__SUM__TEMP__");
            // Commits the new row and any deletions before returning.
            dtImport.AcceptChanges();
            return dtImport;
        }

        /// <summary>
        /// PKSumGroup(sign, GroupCol, 'text', T|L, 'account'[, deleteOthers, 'prefix']) sorts by
        /// GroupCol and Date1 and inserts a summary row after each group. Groups A with amounts 10
        /// and 20 and B with 5 give A 10, A 20, sum 30, B 5, sum 5. Text holds the text, a space
        /// and the group value. Rows with an empty group value sort first and get no summary. The
        /// other arguments work as in SumTotal.
        /// </summary>
        public DataTable SumGroup(string strCommand, DataTable dtImport)
        {
            if (dtImport.Rows.Count == 0)
            {
                return dtImport;
            }

            dtImport.Columns.Add("___PK__SUM__TEMP__", typeof(bool));
            bool boolDeleteOldRows = false;
            string strConvertSign = "";
            string strOption1 = "";
            string strOption2 = "";
            string strOption3 = "";
            string strOption4 = "";
            string strAccount = "";
            string pattern = @"^PKSumGroup[(]\s*((?:True|False))\s*[,]\s*(.{1,100})\s*[,]\s*['](.{0,100})[']\s*[,]\s*((?:T|L))\s*[,]\s*['](.{0,100})[']\s*,\s*((?:True|False))\s*[,]\s*['](.{0,100})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strConvertSign = oneMatch.Groups[1].Value;
                strOption1 = oneMatch.Groups[2].Value;
                strOption2 = oneMatch.Groups[3].Value;
                strOption3 = oneMatch.Groups[4].Value;
                strOption4 = oneMatch.Groups[5].Value;
                boolDeleteOldRows = Convert.ToBoolean(oneMatch.Groups[6].Value);
                strAccount = oneMatch.Groups[7].Value;
            }
            if (oListMatches.Count == 0)
            {
                pattern = @"^PKSumGroup[(]\s*((?:True|False))\s*[,]\s*(.{1,100})\s*[,]\s*['](.{0,100})[']\s*[,]\s*((?:T|L))\s*[,]\s*['](.{0,100})[']\s*[)]$";
                oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
                Console.WriteLine("new: " + oListMatches.Count);
                foreach (Match oneMatch in oListMatches)
                {
                    strConvertSign = oneMatch.Groups[1].Value;
                    strOption1 = oneMatch.Groups[2].Value;
                    strOption2 = oneMatch.Groups[3].Value;
                    strOption3 = oneMatch.Groups[4].Value;
                    strOption4 = oneMatch.Groups[5].Value;
                }
            }

            if (strConvertSign == "")
            {
                dtImport.Columns.Remove("___PK__SUM__TEMP__");
                return dtImport;
            }

            DataView dv = dtImport.DefaultView;
            // The view sort puts the rows of each group next to each other; the sorted copy
            // replaces dtImport.
            dv.Sort = strOption1 + " asc, Date1 asc";
            dtImport = dv.ToTable();
            

            decimal decSum = 0;
            int intI = 0;
            // strOldNumber starts with the first row's group, so the first row does not count as a
            // change.
            string strOldNumber = dtImport.Rows[intI][strOption1].ToString();
            for (; intI < dtImport.Rows.Count; intI++)
            {
                // When the group changes, the summary of the previous group is inserted at intI,
                // before the first row of the new group, and intI steps past it so that row is
                // still summed.
                if (strOldNumber != dtImport.Rows[intI][strOption1].ToString())
                {
                    if (strOldNumber != "")
                    {
                        if (strConvertSign == "True")
                        {
                            decSum = decSum * (-1);
                        }
                        DataRow drTempRow = dtImport.NewRow();

                        if (strOption3 == "L")
                        {
                            drTempRow["Date1"] = dtImport.Rows[intI - 1]["Date1"].ToString();
                            if (dtImport.Columns.Contains("Date2"))
                            {
                                drTempRow["Date2"] = dtImport.Rows[intI - 1]["Date1"].ToString();
                            }
                        }
                        else
                        {
                            drTempRow["Date1"] = DateTime.Today.ToShortDateString();
                            if (dtImport.Columns.Contains("Date2"))
                            {
                                drTempRow["Date2"] = DateTime.Today.ToShortDateString();
                            }
                        }
                        if (strOption4.Trim() != "")
                        {
                            drTempRow["Account"] = strAccount + strOption4.Trim();
                        }
                        else
                        {
                            drTempRow["Account"] = strAccount + dtImport.Rows[intI - 1]["Account"].ToString();
                        }
                        drTempRow["Amount"] = Convert.ToString(decSum);
                        drTempRow["Ref"] = strOption2;
                        drTempRow["Text"] = strOption2 + " " + strOldNumber;
                        if (dtImport.Columns.Contains("Entity"))
                        {
                            drTempRow["Entity"] = dtImport.Rows[intI - 1]["Entity"].ToString();
                        }
                        if (dtImport.Columns.Contains("Period"))
                        {
                            drTempRow["Period"] = dtImport.Rows[intI - 1]["Period"].ToString();
                        }
                        drTempRow["___PK__SUM__TEMP__"] = true;
                        // InsertAt shifts the current row to intI + 1, which the increment on the
                        // next line reaches.
                        dtImport.Rows.InsertAt(drTempRow, intI);
                        intI++;
                    }
                    // The sum restarts for the new group, also after rows with an empty group
                    // value that got no summary.
                    decSum = 0;
                    strOldNumber = dtImport.Rows[intI][strOption1].ToString();
                }


                string tempStr = dtImport.Rows[intI]["Amount"].ToString().Trim();
                decSum += Convert.ToDecimal(tempStr);
            }
            // The last group has no change after it, so its summary is appended here. intI now
            // equals the row count, so intI - 1 is the last data row.
            if (dtImport.Rows.Count > 0 && strOldNumber != "")
            {
                if (strConvertSign == "True")
                {
                    decSum = decSum * (-1);
                }
                DataRow drTempRow = dtImport.NewRow();

                if (strOption3 == "L")
                {
                    drTempRow["Date1"] = dtImport.Rows[intI - 1]["Date1"].ToString();
                    if (dtImport.Columns.Contains("Date2"))
                    {
                        drTempRow["Date2"] = dtImport.Rows[intI - 1]["Date1"].ToString();
                    }
                }
                else
                {
                    drTempRow["Date1"] = DateTime.Today.ToShortDateString();
                    if (dtImport.Columns.Contains("Date2"))
                    {
                        drTempRow["Date2"] = DateTime.Today.ToShortDateString();
                    }
                }
                if (strOption4.Trim() != "")
                {
                    drTempRow["Account"] = strAccount + strOption4.Trim();
                }
                else
                {
                    drTempRow["Account"] = strAccount + dtImport.Rows[intI - 1]["Account"].ToString();
                }
                drTempRow["Amount"] = Convert.ToString(decSum);
                drTempRow["Ref"] = strOption2;
                drTempRow["Text"] = strOption2 + " " + strOldNumber;
                if (dtImport.Columns.Contains("Entity"))
                {
                    drTempRow["Entity"] = dtImport.Rows[intI - 1]["Entity"].ToString();
                }
                if (dtImport.Columns.Contains("Period"))
                {
                    drTempRow["Period"] = dtImport.Rows[intI - 1]["Period"].ToString();
                }
                drTempRow["___PK__SUM__TEMP__"] = true;
                dtImport.Rows.Add(drTempRow);
            }

            if (boolDeleteOldRows)
            {
                for (intI = dtImport.Rows.Count - 1; intI >= 0; intI--) if (dtImport.Rows[intI]["___PK__SUM__TEMP__"] == System.DBNull.Value) dtImport.Rows[intI].Delete();
            }

            dtImport.Columns.Remove("___PK__SUM__TEMP__");
            dtImport.AcceptChanges();

            return dtImport;
        }

        /// <summary>
        /// Parses Calculate(ColA, ColB, op) into the two column names and a single operator
        /// character; the caller checks the operator. A call that does not match leaves all three
        /// empty.
        /// </summary>
        public void Calculate(string strCommand, string strContent, out string strColumn1, out string strColumn2, out string strArithmetic)
        {

            strColumn1 = "";
            strColumn2 = "";
            strArithmetic = "";


            string pattern = @"^Calculate[(]\s*(.{1,100})\s*[,]\s*(.{1,100})\s*[,]\s*(.)\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strColumn1 = oneMatch.Groups[1].Value;
                strColumn2 = oneMatch.Groups[2].Value;
                strArithmetic = oneMatch.Groups[3].Value;
            }
        }
        /// <summary>
        /// Parses Merge(ColA + ColB, 'sep'). Spaces are removed from the column list, which is then
        /// split on '+'. The separator is returned through strMergeCharacters with the
        /// two-character sequences \r and \n turned into CR and LF, so '\r\n' joins the values with
        /// a line break.
        /// </summary>
        public string[] Merge(string strCommand, string strContent, out string strMergeCharacters)
        {

            strMergeCharacters = "";
            string strMergeContent = "";


            string pattern = @"^Merge[(]\s*(.{1,1000})\s*[,]\s*['](.{0,1000})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strMergeContent = oneMatch.Groups[1].Value.Replace(" ", "");
                strMergeCharacters = oneMatch.Groups[2].Value;
            }
            strMergeCharacters = strMergeCharacters.Replace("\\r", "\r").Replace("\\n", "\n");
            string[] strSplittMerge = new string[0];
            return CSVSplit(strMergeContent, "+", "");
        }
        /// <summary>
        /// Reads either Substring(Col, start, length) or Substring(start, length). The two-argument
        /// form is tried only when the first parse left both numbers at 0. A call matching neither
        /// form gives start and length 0, and the result is empty.
        /// </summary>
        public void Substring(string strCommand, string strContent, out string strColumnname, out int intStartPos, out int intNumberOfPos)
        {

            strColumnname = "";
            intStartPos = 0;
            intNumberOfPos = 0;

            string pattern = @"^Substring[(]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strColumnname = oneMatch.Groups[1].Value;
                intStartPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                intNumberOfPos = Convert.ToInt32(oneMatch.Groups[3].Value);
            }
            if(intStartPos == 0 && intNumberOfPos == 0){
                pattern = @"^Substring[(]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
                oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
                foreach (Match oneMatch in oListMatches)
                {
                    intStartPos = Convert.ToInt32(oneMatch.Groups[1].Value);
                    intNumberOfPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                }
            }
        }

        /// <summary>
        /// Multiply(n) multiplies the cell by n, and n is read with the sv-SE culture, whose
        /// decimal sign is the comma that the pattern allows. Multiply(-1) on '12' gives '-12';
        /// Multiply(0,5) on '10' gives 5 with one decimal, formatted in the current culture. The
        /// cell itself is parsed in the current culture. An unmatched call keeps n at 0, so the
        /// result is zero.
        /// </summary>
        public string Multiply(string strCommand, string strContent)
        {
            decimal intInsertRight = 0;

            string pattern = @"^Multiply[(]\s*([-]{0,1}\d{1,20}[,]{0,1}\d{0,20})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                intInsertRight = Convert.ToDecimal(oneMatch.Groups[1].Value.Trim(), new CultureInfo("sv-SE"));
            }
            decimal decimalInsertText = Convert.ToDecimal(strContent) * intInsertRight;

            return decimalInsertText.ToString();
        }

        /// <summary>
        /// PadRight(length, 'c') pads the cell on the right with c up to length. An unmatched call
        /// pads to 0, which leaves the cell unchanged.
        /// </summary>
        public string PadRight(string strCommand, string strContent)
        {
            int intLength = 0;
            char intPadLeft = ' ';

            string pattern = @"^PadRight[(]\s*(\d{1,5})\s*[,]\s*['](.)[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                intLength = Convert.ToInt32(oneMatch.Groups[1].Value);
                intPadLeft = Convert.ToChar(oneMatch.Groups[2].Value);
            }
            strContent = strContent.PadRight(intLength, intPadLeft);
            return strContent;
        }

        /// <summary>
        /// PadLeft(5, '0') turns '12' into '00012'; values that are already long enough are
        /// unchanged.
        /// </summary>
        public string PadLeft(string strCommand, string strContent)
        {
            int intLength = 0;
            char intPadLeft = ' ';

            string pattern = @"^PadLeft[(]\s*(\d{1,5})\s*[,]\s*['](.)[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                intLength = Convert.ToInt32(oneMatch.Groups[1].Value);
                intPadLeft = Convert.ToChar(oneMatch.Groups[2].Value);
            }
            strContent = strContent.PadLeft(intLength, intPadLeft);
            return strContent;
        }

        /// <summary>
        /// TrimEnd('c') removes trailing c characters; an unmatched call trims spaces.
        /// </summary>
        public string TrimEnd(string strCommand, string strContent)
        {
            char intTrimEnd = ' ';

            string pattern = @"^TrimEnd[(]\s*['](.)[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                intTrimEnd = Convert.ToChar(oneMatch.Groups[1].Value);
            }
            strContent = strContent.TrimEnd(intTrimEnd);

            return strContent;
        }

        /// <summary>
        /// TrimStart('c') removes leading c characters; an unmatched call trims spaces.
        /// </summary>
        public string TrimStart(string strCommand, string strContent)
        {
            char intTrimEnd = ' ';

            string pattern = @"^TrimStart[(]\s*['](.)[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                intTrimEnd = Convert.ToChar(oneMatch.Groups[1].Value);
            }
            strContent = strContent.TrimStart(intTrimEnd);

            return strContent;
        }

        /// <summary>
        /// Three forms are tried, from most to least specific. AddRight('X', 'AB', 0, 2) appends X
        /// when the slice from 0 of length 2 equals AB, so 'ABC' becomes 'ABCX'. AddRight('X',
        /// 'AB') appends when the whole cell equals AB. AddRight('X') always appends. The first
        /// form whose test succeeds returns; otherwise the cell comes back as it was.
        /// </summary>
        public string AddRight(string strCommand, string strContent)
        {
            string strTextRight = "";
            string strEqualCharacters = "";
            int intEqualStartPos = 0;
            int intEqualNumberOfPos = 0;
            bool boolMatch = false;

            string pattern = @"^AddRight[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextRight = oneMatch.Groups[1].Value;
                strEqualCharacters = oneMatch.Groups[2].Value;
                intEqualStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intEqualNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            // Padding makes the slice test safe on short cells: 'A' with start 0 and length 2 is
            // compared as 'A '.
            if (strContent.PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) == strEqualCharacters)
            {
                if (boolMatch)
                {
                    strContent = strContent + strTextRight;
                    return strContent;
                }
            }
            pattern = @"^AddRight[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[)]$";
            oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextRight = oneMatch.Groups[1].Value;
                strEqualCharacters = oneMatch.Groups[2].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (strContent == strEqualCharacters)
            {
                if (boolMatch)
                {
                    strContent = strContent + strTextRight;
                    return strContent;
                }
            }
            if (strEqualCharacters == "")
            {
                pattern = @"^AddRight[(]\s*['](.{0,1000000})[']\s*[)]$";
                oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
                foreach (Match oneMatch in oListMatches)
                {
                    strTextRight = oneMatch.Groups[1].Value;
                }
                strContent = strContent + strTextRight;

            }
            return strContent;
        }

        /// <summary>
        /// Mirror of AddRight that puts the text in front: AddLeft('0', '12') turns '12' into
        /// '012'.
        /// </summary>
        public string AddLeft(string strCommand, string strContent)
        {
            string strTextLeft = "";
            string strEqualCharacters = "";
            int intEqualStartPos = 0;
            int intEqualNumberOfPos = 0;
            bool boolMatch = false;

            string pattern = @"^AddLeft[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextLeft = oneMatch.Groups[1].Value;
                strEqualCharacters = oneMatch.Groups[2].Value;
                intEqualStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intEqualNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }

            if (strContent.PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) == strEqualCharacters)
            {
                if (boolMatch)
                {
                    strContent = strTextLeft + strContent;
                    return strContent;
                }
            }
            pattern = @"^AddLeft[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[)]$";
            oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextLeft = oneMatch.Groups[1].Value;
                strEqualCharacters = oneMatch.Groups[2].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }

            }
            if (strContent == strEqualCharacters)
            {
                if (boolMatch)
                {
                    strContent = strTextLeft + strContent;
                    return strContent;
                }
            }
            if (strEqualCharacters == "")
            {
                pattern = @"^AddLeft[(]\s*['](.{0,1000000})[']\s*[)]$";
                oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
                foreach (Match oneMatch in oListMatches)
                {
                    strTextLeft = oneMatch.Groups[1].Value;
                }
                strContent = strTextLeft + strContent;

            }
            return strContent;
        }

        /// <summary>
        /// Replace('old', 'new') replaces every occurrence in the cell. With an empty 'old' it only
        /// fills empty cells: Replace('', '0') turns '' into '0' and leaves '5' as it is.
        /// </summary>
        public string Replace(string strCommand, string strContent)
        {
            string strTextOriginal = "";
            string strTextReplace = "";

            string pattern = @"^Replace[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextOriginal = oneMatch.Groups[1].Value;
                strTextReplace = oneMatch.Groups[2].Value;

            }
            if (strTextOriginal == "" && strContent == "")
            {
                strContent = strTextReplace;
            }
            else
            {
                if (strTextOriginal == "")
                {
                    return strContent;
                }
                strContent = strContent.Replace(strTextOriginal, strTextReplace);
            }
            return strContent;

        }

        /// <summary>
        /// Same rules as Replace. RunFunctions runs it in its own first phase, before the Collect
        /// functions read the cells.
        /// </summary>
        public string SReplace(string strCommand, string strContent)
        {
            string strTextOriginal = "";
            string strTextReplace = "";

            string pattern = @"^SReplace[(]\s*['](.{0,1000000})[']\s*[,]\s*['](.{0,1000000})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strTextOriginal = oneMatch.Groups[1].Value;
                strTextReplace = oneMatch.Groups[2].Value;

            }
            if (strTextOriginal == "" && strContent == "")
            {
                strContent = strTextReplace;
            }
            else
            {
                if (strTextOriginal == "")
                {
                    return strContent;
                }
                strContent = strContent.Replace(strTextOriginal, strTextReplace);
            }
            return strContent;

        }

        /// <summary>
        /// FormatDate('pattern') parses the trimmed cell with exactly that .NET date pattern, for
        /// example 'yyyyMMdd', and writes the current culture's short date. FormatDate() parses
        /// with the current culture instead. A value that does not fit throws, and any other
        /// spelling of the call leaves the cell unchanged.
        /// </summary>
        public string FormatDate(string strCommand, string strContent)
        {
            string strFormatDateString = "";
            string pattern = @"^FormatDate[(]\s*['](.{1,50})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            if (oListMatches.Count > 0)
            {
                foreach (Match oneMatch in oListMatches)
                {
                    strFormatDateString = oneMatch.Groups[1].Value;
                }
                DateTime myDate = DateTime.ParseExact(strContent.Trim(), strFormatDateString, CultureInfo.CurrentCulture);
                strContent = myDate.ToShortDateString();
            }
            else
            {
                if (strCommand.Replace(" ", "") == "FormatDate()")
                {
                    strContent = Convert.ToDateTime(strContent.Trim()).ToShortDateString();
                }
            }
            return strContent;
        }

        /// <summary>
        /// Parses like FormatDate, but the result is year and month as six digits in the format
        /// yyyyMM.
        /// </summary>
        public string FormatPeriod(string strCommand, string strContent)
        {
            string strFormatDateString = "";
            string pattern = @"^FormatPeriod[(]\s*['](.{1,50})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            if (oListMatches.Count > 0)
            {
                foreach (Match oneMatch in oListMatches)
                {
                    strFormatDateString = oneMatch.Groups[1].Value;
                }
                DateTime myDate = DateTime.ParseExact(strContent.Trim(), strFormatDateString, CultureInfo.CurrentCulture);
                strContent = myDate.ToString("yyyyMM");
            }
            else
            {
                if (strCommand.Replace(" ", "") == "FormatPeriod()")
                {
                    strContent = Convert.ToDateTime(strContent.Trim()).ToString("yyyyMM");
                }
            }
            return strContent;
        }

        /// <summary>
        /// The second character is removed before the first is replaced. FormatNumeric('.', ',') on
        /// '1,234.50' in a culture with a comma gives '1234,50'; replacing first would have turned
        /// both signs into commas, and the removal would then have dropped them both.
        /// </summary>
        public string FormatNumeric(string strCommand, string strContent)
        {

            string strNumericCharacter = "";
            string strNumericCharacter2 = "";

            string pattern = @"^FormatNumeric[(]\s*['](.)[']\s*[,]\s*['](.{0,1})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strNumericCharacter = oneMatch.Groups[1].Value;
                strNumericCharacter2 = oneMatch.Groups[2].Value;
            }
            if (strNumericCharacter2 != "")
            {
                strContent = strContent.Trim().Replace(strNumericCharacter2, "").Replace(strNumericCharacter, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            else
            {
                strContent = strContent.Trim().Replace(strNumericCharacter, System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            }
            return strContent;
        }
        public void RoundNumeric(string strCommand, out string strColumn, out int intNumberOfDecimals, out MidpointRounding mr)
        {

            strColumn = "";
            intNumberOfDecimals = 2;
            mr = MidpointRounding.ToEven;
            string pattern = @"^Round[(]\s*(\w+)\s*[,]\s*(\d{1,2})\s*[,]\s*'\s*(ToEven|AwayFromZero)\s*'\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strColumn = oneMatch.Groups[1].Value;
                intNumberOfDecimals = Convert.ToInt32(oneMatch.Groups[2].Value);
                if (oneMatch.Groups[3].Value == "ToEven")
                {
                    mr = MidpointRounding.ToEven;
                }
                else
                {
                    mr = MidpointRounding.AwayFromZero;
                }
            }
        }

        public bool If(string strCommand, out string strCondition, out string strEqualColumnName, out int intEqualStartPos, out int intEqualNumberOfPos, out string strEqualSearchText,
            out string strInsertText)
        {

            strCondition = "";
            strEqualColumnName = "";
            intEqualStartPos = 0;
            intEqualNumberOfPos = 0;
            strEqualSearchText = "";
            strInsertText = "";
            bool boolMatch = false;

            string pattern = @"^If[(]\s*(\w{0,3}\s{0,1}\w{5,9})\s*[,]\s*(\w{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*['](.{0,100})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strEqualColumnName = oneMatch.Groups[2].Value;
                intEqualStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intEqualNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                strEqualSearchText = oneMatch.Groups[5].Value;
                strInsertText = oneMatch.Groups[6].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }

            if (strCondition != "EQUAL" && strCondition != "NOT EQUAL")
            {
                boolMatch = false;
                throw new Exception("The condition of 'If()' is not correct," +
                    "\r\nshould be 'EQUAL' or 'NOT EQUAL'." +
                    "\r\nExample: 'If(EQUAL, Ref, 0, 2, 'LB', 'insert text')'");
            }
            return boolMatch;
        }

        public bool IfITFC(string strCommand, out string strCondition, out string strEqualColumnName, out int intEqualStartPos, out int intEqualNumberOfPos,
            out string strEqualSearchText, out string[] strSearchTextSplitt)
        {

            strCondition = "";
            strEqualColumnName = "";
            intEqualStartPos = 0;
            intEqualNumberOfPos = 0;
            strEqualSearchText = "";
            string strInsertText = "";
            strSearchTextSplitt = new string[0];

            bool boolMatch = false;

            string pattern = @"^IfITFC[(]\s*(\w{0,3}\s{0,1}\w{5,9})\s*[,]\s*(\w{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(.{0,100000})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strEqualColumnName = oneMatch.Groups[2].Value;
                intEqualStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intEqualNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                strEqualSearchText = oneMatch.Groups[5].Value;
                strInsertText = oneMatch.Groups[6].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }

            if (strCondition != "EQUAL" && strCondition != "NOT EQUAL")
            {
                boolMatch = false;
                throw new Exception("The condition of 'IfITFC()' is not correct," +
                    "\r\nshould be 'EQUAL' or 'NOT EQUAL'." +
                    "\r\nExample: 'IfITFC(EQUAL, Ref, 0, 2, 'LB', Column1&Column2)'");
            }
            if (boolMatch)
            {
                strInsertText = strInsertText.Replace("'", "");
                strSearchTextSplitt = CSVSplit(strInsertText, "&", "");
                return true;
            }

            return boolMatch;
        }

        public bool RegEx(string strCommand, out string strInputColumn, out string strPPattern, out string strReplacement)
        {

            strInputColumn = "";
            strPPattern = "";
            strReplacement = "";

            bool boolMatch = false;

            string pattern = @"^RegEx[(]\s*(\w{1,100})\s*[,]\s*['](.{0,1000})[']\s*[,]\s*['](.{0,1000})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strInputColumn = oneMatch.Groups[1].Value;
                strPPattern = oneMatch.Groups[2].Value;
                strReplacement = oneMatch.Groups[3].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }

            return boolMatch;
        }
        public bool ExcludeRow(string strCommand, string strContent)
        {
            string strCondition = "";
            string strConditionSearchTextString = "";
            int intSearchStartPos = 0;
            int intSearchNumberOfPos = 0;
            bool boolMatch = false;

            string pattern = @"^ExcludeRow[(]\s*(\D{5,9})\s*[,]\s*(.{0,100000})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strConditionSearchTextString = oneMatch.Groups[2].Value;
                intSearchStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intSearchNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (boolMatch)
            {
                strConditionSearchTextString = strConditionSearchTextString.Replace("'", "");
                string[] strSplitt = new string[0];
                strSplitt = CSVSplit(strConditionSearchTextString, "&", "");
                bool boolCollectData = false;
                if (strCondition == "EQUAL")
                {
                    for (int intI = 0; intI < strSplitt.Count(); intI++)
                    {
                        if (strSplitt[intI] == strContent.PadRight(intSearchStartPos + intSearchNumberOfPos, ' ').Substring(intSearchStartPos, intSearchNumberOfPos)
                            )
                        {
                            boolCollectData = true;
                        }
                    }
                    return boolCollectData;
                }
                else
                {
                    boolCollectData = true;
                    if (strCondition == "NOT EQUAL")
                    {
                        for (int intI = 0; intI < strSplitt.Count(); intI++)
                        {
                            if (strSplitt[intI] == strContent.PadRight(intSearchStartPos + intSearchNumberOfPos, ' ').Substring(intSearchStartPos, intSearchNumberOfPos)
                            )
                            {
                                boolCollectData = false;
                            }
                        }
                        return boolCollectData;
                    }
                }
            }

            pattern = @"^ExcludeRow[(]\s*(\D{5,9})\s*[,]\s*(.{0,100000})\s*[)]$";
            oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strConditionSearchTextString = oneMatch.Groups[2].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (boolMatch)
            {
                strConditionSearchTextString = strConditionSearchTextString.Replace("'", "");
                string[] strSplitt = new string[0];
                strSplitt = CSVSplit(strConditionSearchTextString, "&", "");
                bool boolCollectData = false;
                if (strCondition == "EQUAL")
                {
                    for (int intI = 0; intI < strSplitt.Count(); intI++)
                    {
                        if (strSplitt[intI] == strContent
                            )
                        {
                            boolCollectData = true;
                        }
                    }
                    return boolCollectData;
                }
                else
                {
                    boolCollectData = true;
                    if (strCondition == "NOT EQUAL")
                    {
                        for (int intI = 0; intI < strSplitt.Count(); intI++)
                        {
                            if (strSplitt[intI] == strContent
                            )
                            {
                                boolCollectData = false;
                            }
                        }
                        return boolCollectData;
                    }
                }
            }
            if (strCondition != "EQUAL" && strCondition != "NOT EQUAL")
            {
                throw new Exception("The condition of 'ExcludeRow()' is not correct," +
                    "\r\nshould be 'EQUAL' or 'NOT EQUAL'." +
                    "\r\nExample: 'ExludeRow(EQUAL,'0,00')'");
            }
            return false;
        }

        public bool EndExcludeRow(string strCommand, string strContent)
        {
            string strCondition = "";
            string strConditionSearchTextString = "";
            int intSearchStartPos = 0;
            int intSearchNumberOfPos = 0;
            bool boolMatch = false;

            string pattern = @"^EndExcludeRow[(]\s*(\D{5,9})\s*[,]\s*(.{0,100000})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strConditionSearchTextString = oneMatch.Groups[2].Value;
                intSearchStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intSearchNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (boolMatch)
            {
                strConditionSearchTextString = strConditionSearchTextString.Replace("'", "");
                string[] strSplitt = new string[0];
                strSplitt = CSVSplit(strConditionSearchTextString, "&", "");
                bool boolCollectData = false;
                if (strCondition == "EQUAL")
                {
                    for (int intI = 0; intI < strSplitt.Count(); intI++)
                    {
                        if (strSplitt[intI] == strContent.PadRight(intSearchStartPos + intSearchNumberOfPos, ' ').Substring(intSearchStartPos, intSearchNumberOfPos)
                            )
                        {
                            boolCollectData = true;
                        }
                    }
                    return boolCollectData;
                }
                else
                {
                    boolCollectData = true;
                    if (strCondition == "NOT EQUAL")
                    {
                        for (int intI = 0; intI < strSplitt.Count(); intI++)
                        {
                            if (strSplitt[intI] == strContent.PadRight(intSearchStartPos + intSearchNumberOfPos, ' ').Substring(intSearchStartPos, intSearchNumberOfPos)
                            )
                            {
                                boolCollectData = false;
                            }
                        }
                        return boolCollectData;
                    }
                }
            }

            pattern = @"^EndExcludeRow[(]\s*(\D{5,9})\s*[,]\s*(.{0,100000})\s*[)]$";
            oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strConditionSearchTextString = oneMatch.Groups[2].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (boolMatch)
            {
                strConditionSearchTextString = strConditionSearchTextString.Replace("'", "");
                string[] strSplitt = new string[0];
                strSplitt = CSVSplit(strConditionSearchTextString, "&", "");
                bool boolCollectData = false;
                if (strCondition == "EQUAL")
                {
                    for (int intI = 0; intI < strSplitt.Count(); intI++)
                    {
                        if (strSplitt[intI] == strContent
                            )
                        {
                            boolCollectData = true;
                        }
                    }
                    return boolCollectData;
                }
                else
                {
                    boolCollectData = true;
                    if (strCondition == "NOT EQUAL")
                    {
                        for (int intI = 0; intI < strSplitt.Count(); intI++)
                        {
                            if (strSplitt[intI] == strContent
                            )
                            {
                                boolCollectData = false;
                            }
                        }
                        return boolCollectData;
                    }
                }
            }
            if (strCondition != "EQUAL" && strCondition != "NOT EQUAL")
            {
                throw new Exception("The condition of 'EndExcludeRow()' is not correct," +
                    "\r\nshould be 'EQUAL' or 'NOT EQUAL'." +
                    "\r\nExample: 'EndExludeRow(EQUAL,'0,00')'");
            }
            return false;
        }

        public void CollectRow(string strCommand, DataTable dtImport, string strColumn)
        {

            string strPrintColumn = "";
            int intRowNumber = 0;


            string pattern = @"^CollectRow[(]\s*(.{1,100})\s*[,]\s*(\d{1,11})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strPrintColumn = oneMatch.Groups[1].Value;
                intRowNumber = Convert.ToInt32(oneMatch.Groups[2].Value);
            }


            string strFixed = "";
            for (int intI = 0; intI < dtImport.Rows.Count; intI++)
            {
                if (intI == intRowNumber - 1)
                {
                    strFixed = dtImport.Rows[intI][strPrintColumn].ToString();
                }
                dtImport.Rows[intI][strColumn] = strFixed;
            }
        }

        public void CollectRowEOF(string strCommand, DataTable dtImport, string strColumn)
        {

            string strPrintColumn = "";
            int intRowNumber = 0;


            string pattern = @"^CollectRowEOF[(]\s*(.{1,100})\s*[,]\s*(\d{1,11})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strPrintColumn = oneMatch.Groups[1].Value;
                intRowNumber = Convert.ToInt32(oneMatch.Groups[2].Value);
            }


            string strFixed = "";
            for (int intI = dtImport.Rows.Count - 1; intI >= 0; intI--)
            {
                if (intI == intRowNumber - 1)
                {
                    strFixed = dtImport.Rows[intI][strPrintColumn].ToString();
                }
                dtImport.Rows[intI][strColumn] = strFixed;
            }
        }

        public void Collect(string strCommand, DataTable dtImport, string strColumn)
        {

            string strCollectColumn = "";
            int intCollectColumnStartPos = 0;
            int intCollectColumnNumberOfPos = 0;
            string strConditionColumn = "";
            int intConditionStartPos = 0;
            int intConditionNumberOfPos = 0;
            string strConditionText = "";
            string strTypeOfCollect = "";


            string pattern = @"Collect[(]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(\D)\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCollectColumn = oneMatch.Groups[1].Value;
                intCollectColumnStartPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                intCollectColumnNumberOfPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                strConditionColumn = oneMatch.Groups[4].Value;
                intConditionStartPos = Convert.ToInt32(oneMatch.Groups[5].Value);
                intConditionNumberOfPos = Convert.ToInt32(oneMatch.Groups[6].Value);
                strConditionText = oneMatch.Groups[7].Value;
                strTypeOfCollect = oneMatch.Groups[8].Value;
            }


            int intI = 0;
            string strCollectBalPri = "";
            bool boolStringMatch = false;
            for (; intI < dtImport.Rows.Count; intI++)
            {
                if (strTypeOfCollect == "S" && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                }
                if (strTypeOfCollect == "O" &&
                    !boolStringMatch && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                    boolStringMatch = true;
                }
                if (strTypeOfCollect == "M")
                {
                    bool boolFirstMatch = true;
                    for (; intI < dtImport.Rows.Count; intI++)
                    {
                        if (dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                        {
                            if (boolFirstMatch)
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                    dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                    Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                            }
                            else
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                    dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                    Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                                boolFirstMatch = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (intI >= dtImport.Rows.Count)
                {
                    break;
                }
                dtImport.Rows[intI][strColumn] = strCollectBalPri;
            }

        }
        public void CollectAndBreak(string strCommand, DataTable dtImport, string strColumn)
        {

            string strCollectColumn = "";
            int intCollectColumnStartPos = 0;
            int intCollectColumnNumberOfPos = 0;
            string strConditionColumn = "";
            int intConditionStartPos = 0;
            int intConditionNumberOfPos = 0;
            string strConditionText = "";
            string strTypeOfCollect = "";
            string strBreakColumn = "";
            int intBreakStartPos = 0;
            int intBreakNumberOfPos = 0;
            string strBreakText = "";


            string pattern = @"CollectAndBreak[(]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(\D)\s*,\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{1,100})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCollectColumn = oneMatch.Groups[1].Value;
                intCollectColumnStartPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                intCollectColumnNumberOfPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                strConditionColumn = oneMatch.Groups[4].Value;
                intConditionStartPos = Convert.ToInt32(oneMatch.Groups[5].Value);
                intConditionNumberOfPos = Convert.ToInt32(oneMatch.Groups[6].Value);
                strConditionText = oneMatch.Groups[7].Value;
                strTypeOfCollect = oneMatch.Groups[8].Value;
                strBreakColumn = oneMatch.Groups[9].Value;
                intBreakStartPos = Convert.ToInt32(oneMatch.Groups[10].Value);
                intBreakNumberOfPos = Convert.ToInt32(oneMatch.Groups[11].Value);
                strBreakText = oneMatch.Groups[12].Value;
            }


            int intI = 0;
            string strCollectBalPri = "";
            bool boolStringMatch = false;
            for (; intI < dtImport.Rows.Count; intI++)
            {
                if (strTypeOfCollect == "S" && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                }
                if (strTypeOfCollect == "O" &&
                    !boolStringMatch && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                    boolStringMatch = true;
                }
                if (strTypeOfCollect == "M")
                {
                    bool boolFirstMatch = true;
                    for (; intI < dtImport.Rows.Count; intI++)
                    {
                        if (dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                        {
                            if (boolFirstMatch)
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                            }
                            else
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                                boolFirstMatch = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (intI >= dtImport.Rows.Count)
                {
                    break;
                }
                dtImport.Rows[intI][strColumn] = strCollectBalPri;
                if (dtImport.Rows[intI][strBreakColumn].ToString().PadRight(intBreakStartPos + intBreakNumberOfPos, ' ').Substring(intBreakStartPos, intBreakNumberOfPos) == strBreakText)
                {
                    strCollectBalPri = "";
                }
            }

        }

        public void CollectEOF(string strCommand, DataTable dtImport, string strColumn)
        {

            string strCollectColumn = "";
            int intCollectColumnStartPos = 0;
            int intCollectColumnNumberOfPos = 0;
            string strConditionColumn = "";
            int intConditionStartPos = 0;
            int intConditionNumberOfPos = 0;
            string strConditionText = "";
            string strTypeOfCollect = "";


            string pattern = @"CollectEOF[(]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(\D)\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCollectColumn = oneMatch.Groups[1].Value;
                intCollectColumnStartPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                intCollectColumnNumberOfPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                strConditionColumn = oneMatch.Groups[4].Value;
                intConditionStartPos = Convert.ToInt32(oneMatch.Groups[5].Value);
                intConditionNumberOfPos = Convert.ToInt32(oneMatch.Groups[6].Value);
                strConditionText = oneMatch.Groups[7].Value;
                strTypeOfCollect = oneMatch.Groups[8].Value;
            }


            int intI = dtImport.Rows.Count - 1;
            string strCollectBalPri = "";
            bool boolStringMatch = false;
            for (; intI >= 0; intI--)
            {
                if (strTypeOfCollect == "S" && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                }
                if (strTypeOfCollect == "O" &&
                    !boolStringMatch && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                    boolStringMatch = true;
                }
                if (strTypeOfCollect == "M")
                {
                    bool boolFirstMatch = true;
                    // The loop stops at the first row, or at the break on a non-match, which ends
                    // this run.
                    for (; intI >= 0; intI--)
                    {
                        if (dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                        {
                            if (boolFirstMatch)
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                    dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                    Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                            }
                            else
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                    dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                    Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                                boolFirstMatch = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (intI < 0)
                {
                    break;
                }
                dtImport.Rows[intI][strColumn] = strCollectBalPri;
            }

        }
        public void CollectAndBreakEOF(string strCommand, DataTable dtImport, string strColumn)
        {

            string strCollectColumn = "";
            int intCollectColumnStartPos = 0;
            int intCollectColumnNumberOfPos = 0;
            string strConditionColumn = "";
            int intConditionStartPos = 0;
            int intConditionNumberOfPos = 0;
            string strConditionText = "";
            string strTypeOfCollect = "";
            string strBreakColumn = "";
            int intBreakStartPos = 0;
            int intBreakNumberOfPos = 0;
            string strBreakText = "";


            string pattern = @"CollectAndBreakEOF[(]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(\D)\s*,\s*(.{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{1,100})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(strCommand, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCollectColumn = oneMatch.Groups[1].Value;
                intCollectColumnStartPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                intCollectColumnNumberOfPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                strConditionColumn = oneMatch.Groups[4].Value;
                intConditionStartPos = Convert.ToInt32(oneMatch.Groups[5].Value);
                intConditionNumberOfPos = Convert.ToInt32(oneMatch.Groups[6].Value);
                strConditionText = oneMatch.Groups[7].Value;
                strTypeOfCollect = oneMatch.Groups[8].Value;
                strBreakColumn = oneMatch.Groups[9].Value;
                intBreakStartPos = Convert.ToInt32(oneMatch.Groups[10].Value);
                intBreakNumberOfPos = Convert.ToInt32(oneMatch.Groups[11].Value);
                strBreakText = oneMatch.Groups[12].Value;
            }


            int intI = dtImport.Rows.Count - 1;
            string strCollectBalPri = "";
            bool boolStringMatch = false;
            for (; intI >= 0; intI--)
            {
                if (strTypeOfCollect == "S" && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                }
                if (strTypeOfCollect == "O" &&
                    !boolStringMatch && dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                {
                    strCollectBalPri = dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                    boolStringMatch = true;
                }
                if (strTypeOfCollect == "M")
                {
                    bool boolFirstMatch = true;
                    for (; intI >= 0; intI--)
                    {
                        if (dtImport.Rows[intI][strConditionColumn].ToString().PadRight(intConditionStartPos + intConditionNumberOfPos, ' ').Substring(intConditionStartPos, intConditionNumberOfPos) == strConditionText)
                        {
                            if (boolFirstMatch)
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                            }
                            else
                            {
                                strCollectBalPri = strCollectBalPri + " " +
                                dtImport.Rows[intI][strCollectColumn].ToString().PadRight(intCollectColumnStartPos + intCollectColumnNumberOfPos, ' ').
                                Substring(intCollectColumnStartPos, intCollectColumnNumberOfPos);
                                boolFirstMatch = false;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (intI < 0)
                {
                    break;
                }
                dtImport.Rows[intI][strColumn] = strCollectBalPri;
                if (dtImport.Rows[intI][strBreakColumn].ToString().PadRight(intBreakStartPos + intBreakNumberOfPos, ' ').Substring(intBreakStartPos, intBreakNumberOfPos) == strBreakText)
                {
                    strCollectBalPri = "";
                }
            }

        }
        public static void Compare(DataRow dr, string method, string columnName)
        {

            string strCondition = "";
            string strEqualColumnName = "";
            string strEqualColumnName2 = "";
            string strInsertText = "";
            string strInsertColumn = "";

            bool boolMatch = false;

            string pattern = @"^Compare[(]\s*(EQUAL|NOT EQUAL)\s*,\s*(.+?)\s*&\s*(.+?)\s*,\s*'(.*)'\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(method, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strEqualColumnName = oneMatch.Groups[2].Value;
                strEqualColumnName2 = oneMatch.Groups[3].Value;
                strInsertText = oneMatch.Groups[4].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                    if (strCondition == "EQUAL")
                    {
                        if (dr[strEqualColumnName].ToString() == dr[strEqualColumnName2].ToString())
                        {
                            dr[columnName] = strInsertText;
                        }

                    }
                    else if (strCondition == "NOT EQUAL")
                    {
                        if (dr[strEqualColumnName].ToString() != dr[strEqualColumnName2].ToString())
                        {
                            dr[columnName] = strInsertText;
                        }
                    }
                }
            }

            if (!boolMatch)
            {
                pattern = @"^Compare[(]\s*(EQUAL|NOT EQUAL)\s*,\s*(.+?)\s*&\s*(.+?)\s*,\s*(.*)\s*[)]$";
                oListMatches = Regex.Matches(method, pattern, RegexOptions.Singleline);
                foreach (Match oneMatch in oListMatches)
                {
                    strCondition = oneMatch.Groups[1].Value;
                    strEqualColumnName = oneMatch.Groups[2].Value;
                    strEqualColumnName2 = oneMatch.Groups[3].Value;
                    strInsertColumn = oneMatch.Groups[4].Value;
                    if (oneMatch.Success)
                    {
                        boolMatch = true;
                        if (strCondition == "EQUAL")
                        {
                            if (dr[strEqualColumnName].ToString() == dr[strEqualColumnName2].ToString())
                            {
                                dr[columnName] = dr[strInsertColumn].ToString();
                            }

                        }
                        else if (strCondition == "NOT EQUAL")
                        {
                            if (dr[strEqualColumnName].ToString() != dr[strEqualColumnName2].ToString())
                            {
                                dr[columnName] = dr[strInsertColumn].ToString();
                            }
                        }
                    }
                }
            }

            if (!boolMatch)
            {
                throw new Exception("The method 'Compare()' is not correct.)'");
            }

        }


        public void EndMerge(DataRow dr, string method, string columnName)
        {

            string strMergeCharacters = "";
            string strMergeContent = "";


            string pattern = @"^EndMerge[(]\s*(.{1,1000})\s*[,]\s*['](.{0,1000})[']\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(method, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strMergeContent = oneMatch.Groups[1].Value.Replace(" ", "");
                strMergeCharacters = oneMatch.Groups[2].Value;
            }
            strMergeCharacters = strMergeCharacters.Replace("\\r", "\r").Replace("\\n", "\n");
            string[] strColumnSplitt = CSVSplit(strMergeContent, "+", "");
            
            string strTemp = "";
            int intX = 0;
            foreach (string column in strColumnSplitt)
            {
                if (intX == 0)
                {
                    strTemp = dr[column].ToString();
                }
                else
                {
                    strTemp = strTemp + strMergeCharacters + dr[column].ToString();
                }
                intX++;
            }
            dr[columnName] = strTemp;
        }
        public void EndIfITFC(DataRow dr, string method, string columnName)
        {

            string strCondition = "";
            string strEqualColumnName = "";
            int intEqualStartPos = 0;
            int intEqualNumberOfPos = 0;
            string strEqualSearchText = "";
            string strInsertText = "";

            string[] strInsertSplitt = new string[0];
            bool boolMatch = false;

            string pattern = @"^EndIfITFC[(]\s*(\w{0,3}\s{0,1}\w{5,9})\s*[,]\s*(\w{1,100})\s*[,]\s*(\d{1,5})\s*[,]\s*(\d{1,5})\s*[,]\s*['](.{0,100})[']\s*[,]\s*(.{0,100000})\s*[)]$";
            MatchCollection oListMatches = Regex.Matches(method, pattern, RegexOptions.Singleline);
            foreach (Match oneMatch in oListMatches)
            {
                strCondition = oneMatch.Groups[1].Value;
                strEqualColumnName = oneMatch.Groups[2].Value;
                intEqualStartPos = Convert.ToInt32(oneMatch.Groups[3].Value);
                intEqualNumberOfPos = Convert.ToInt32(oneMatch.Groups[4].Value);
                strEqualSearchText = oneMatch.Groups[5].Value;
                strInsertText = oneMatch.Groups[6].Value;
                if (oneMatch.Success)
                {
                    boolMatch = true;
                }
            }
            if (strCondition != "EQUAL" && strCondition != "NOT EQUAL")
            {
                boolMatch = false;
                throw new Exception("The condition of 'IfITFC()' is not correct," +
                    "\r\nshould be 'EQUAL' or 'NOT EQUAL'." +
                    "\r\nExample: 'EndIfITFC(EQUAL, Ref, 0, 2, 'LB', Column1&Column2)'");
            }
            if (boolMatch)
            {
                strInsertText = strInsertText.Replace("'", "");
                strInsertSplitt = CSVSplit(strInsertText, "&", "");
                boolMatch = true;
            }
            if (boolMatch)
            {
                if (strCondition.Trim() == "EQUAL")
                {
                    if (dr[strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) == strEqualSearchText)
                    {
                        string strTemp = "";
                        for (int intX = 0; intX < strInsertSplitt.Count(); intX++)
                        {
                            if (intX == 0)
                            {
                                strTemp = dr[strInsertSplitt[intX]].ToString();
                            }
                            else
                            {
                                strTemp = strTemp + dr[strInsertSplitt[intX]].ToString();
                            }

                        }
                        dr[columnName] = strTemp;
                    }

                }
                else if (strCondition.Trim() == "NOT EQUAL")
                {
                    if (dr[strEqualColumnName].ToString().PadRight(intEqualStartPos + intEqualNumberOfPos, ' ').Substring(intEqualStartPos, intEqualNumberOfPos) != strEqualSearchText)
                    {
                        string strTemp = "";
                        for (int intX = 0; intX < strInsertSplitt.Count(); intX++)
                        {
                            if (intX == 0)
                            {
                                strTemp = dr[strInsertSplitt[intX]].ToString();
                            }
                            else
                            {
                                strTemp = strTemp + dr[strInsertSplitt[intX]].ToString();
                            }
                        }
                        dr[columnName] = strTemp;
                    }
                }
            }
        }

        public DataTable ImportFileExcelEDR(string strInputFilePath, int intHeaderInLine, DataTable dtColumnsSettings)
        {

            DataSet ds = new DataSet();
            Stream stream = File.Open(strInputFilePath, FileMode.Open, FileAccess.Read);
            string strExtentionFormat = Path.GetExtension(strInputFilePath).ToLowerInvariant();
            

            if (strExtentionFormat == ".xlsx")
            {
                IExcelDataReader excelReader2007 = ExcelReaderFactory.CreateOpenXmlReader(stream);
                ds = excelReader2007.AsDataSet();
                excelReader2007.Close();
            }
            else if (strExtentionFormat == ".xls")
            {
                IExcelDataReader excelReader = ExcelReaderFactory.CreateBinaryReader(stream);
                ds = excelReader.AsDataSet();
                excelReader.Close();
            }

            int intA = dtColumnsSettings.Rows.Count - 1;
            int intC = ds.Tables[0].Columns.Count;
            for (; intA >= 0; intA--)
            {
                if (Convert.ToInt32(dtColumnsSettings.Rows[intA]["ColumnSetting1"]) > intC)
                {
                    ds.Tables[0].Columns.Add(dtColumnsSettings.Rows[intA]["ColumnSetting2"].ToString(),typeof(string));
                }
                else
                {
                    ds.Tables[0].Columns[Convert.ToInt32(dtColumnsSettings.Rows[intA]["ColumnSetting1"]) - 1].ColumnName = dtColumnsSettings.Rows[intA]["ColumnSetting2"].ToString();
                }

            }


            for (intA = ds.Tables[0].Columns.Count - 1; intA >= 0; intA--)
            {
                string strColumnName = ds.Tables[0].Columns[intA].ColumnName;
                int intX = 0;
                bool boolColumnDelete = true;
                for (; intX < dtColumnsSettings.Rows.Count; intX++)
                {
                    if (strColumnName == dtColumnsSettings.Rows[intX]["ColumnSetting2"].ToString())
                    {
                        boolColumnDelete = false;
                    }
                }
                if (boolColumnDelete)
                {
                    ds.Tables[0].Columns.Remove(strColumnName);
                }
            }
            for (intA = 0; intA < dtColumnsSettings.Rows.Count; intA++)
            {
                ds.Tables[0].Columns[dtColumnsSettings.Rows[intA]["ColumnSetting2"].ToString()].SetOrdinal(intA);
            }
            
            for (intA = ds.Tables[0].Rows.Count - 1; intA >= 0; intA--)
            {
                if (intA < intHeaderInLine)
                {
                    if (intHeaderInLine > 0)
                    {
                        ds.Tables[0].Rows[intA].Delete();
                    }

                }

            }
            if (intHeaderInLine > 0)
            {
                ds.Tables[0].AcceptChanges();
            }


            DataTable dt = ds.Tables[0];
            List<string> myDateTimeColumnNames = new List<string>();


            for (int i = 0; i < dt.Columns.Count; i++)
            {
                if (dt.Columns[i].DataType == typeof(System.DateTime))
                {
                    myDateTimeColumnNames.Add(dt.Columns[i].ColumnName);
                }
            }
            foreach (string myDateTimeColumnName in myDateTimeColumnNames)
            {
                dt.Columns.Add(myDateTimeColumnName + "_tmp", typeof(string));
            }

            foreach (DataRow row in dt.Rows)
            {
                foreach (string myDateTimeColumnName in myDateTimeColumnNames)
                {
                    if (row[myDateTimeColumnName] != DBNull.Value)
                    {
                        row[myDateTimeColumnName + "_tmp"] = Convert.ToDateTime(row[myDateTimeColumnName]).ToShortDateString();
                    }
                }
            }

            foreach (string myDateTimeColumnName in myDateTimeColumnNames)
            {
                dt.Columns.Remove(myDateTimeColumnName);
                dt.Columns[myDateTimeColumnName + "_tmp"].ColumnName = myDateTimeColumnName;
            }
                return ds.Tables[0];
            
        }
        public DataTable ImportFileExcel(string strInputFilePath, int intHeaderInLine, DataTable dtColumnsSettings)
        {
            string SheetName = "";

            DataTable dt = new DataTable();

            dt.TableName = "MyExcelData";




            string myConnection = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source='" + strInputFilePath + "';Extended Properties= 'Excel 8.0;HDR=No;IMEX=1'";

            using (var conn = new OleDbConnection(myConnection))
            {
                conn.Open();
                var schemaTable = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                conn.Close();
                SheetName = schemaTable.Rows[0]["TABLE_NAME"].ToString();

            }

            using (OleDbConnection conn = new OleDbConnection(myConnection))
            {
                using (OleDbDataAdapter adapter = new OleDbDataAdapter("Select * from [" + SheetName + "]", conn))
                {
                    adapter.Fill(dt);
                }
            }


            int intA = dtColumnsSettings.Rows.Count - 1;
            for (; intA >= 0; intA--)
            {
                if (Convert.ToInt32(dtColumnsSettings.Rows[intA]["ColumnSetting1"]) - 1 >= dt.Columns.Count)
                {
                    dt.Columns.Add(dtColumnsSettings.Rows[intA]["ColumnSetting2"].ToString(), typeof(string));
                }
                else
                {
                    dt.Columns[Convert.ToInt32(dtColumnsSettings.Rows[intA]["ColumnSetting1"]) - 1].ColumnName = dtColumnsSettings.Rows[intA]["ColumnSetting2"].ToString();
                }

            }
            for (intA = dt.Columns.Count - 1; intA >= 0; intA--)
            {
                string strColumnName = dt.Columns[intA].ColumnName;
                int intX = 0;
                bool boolColumnDelete = true;
                for (; intX < dtColumnsSettings.Rows.Count; intX++)
                {
                    if (strColumnName == dtColumnsSettings.Rows[intX]["ColumnSetting2"].ToString())
                    {
                        boolColumnDelete = false;
                    }
                }
                if (boolColumnDelete)
                {
                    dt.Columns.Remove(strColumnName);
                }
            }
            for (intA = dt.Rows.Count - 1; intA >= 0; intA--)
            {
                if (intA < intHeaderInLine)
                {
                    if (intHeaderInLine > 0)
                    {
                        dt.Rows[intA].Delete();
                    }

                }

            }
            if (intHeaderInLine > 0)
            {
                dt.AcceptChanges();
            }


            return dt;
        }


        public DataTable ImportFileSDF(string strInputFilePath, int intHeaderInLine, string strEncoding, DataTable dtColumnsSettings)
        {
            DataTable dtImport = new DataTable();


            int intX;
            for (intX = 0; intX < dtColumnsSettings.Rows.Count; intX++)
            {
                dtImport.Columns.Add(dtColumnsSettings.Rows[intX]["ColumnSetting2"].ToString(), typeof(string));
            }
            int intCount = 0;
            using (StreamReader file = new StreamReader(strInputFilePath, Encoding.GetEncoding(strEncoding)))
            {

                string strRow;
                // Blank lines are skipped but still counted. Lines before HeaderInLine are skipped.
                while (file.Peek() >= 0)
                {
                    strRow = file.ReadLine();
                    if (strRow.Trim() != "" && intCount >= intHeaderInLine)
                    {
                        DataRow drImport = dtImport.NewRow();
                        for (int intY = 0; intY < dtColumnsSettings.Rows.Count; intY++)
                        {
                            int intStartPos = 0;
                            int intNumberOfPos = 0;
                            string strPattern = @"^\s*(\d{1,10})\s*[,]\s*(\d{1,10})\s*$";
                            MatchCollection oListMatches = Regex.Matches(dtColumnsSettings.Rows[intY][0].ToString(), strPattern, RegexOptions.Singleline);
                            foreach (Match oneMatch in oListMatches)
                            {
                                intStartPos = Convert.ToInt32(oneMatch.Groups[1].Value);
                                intNumberOfPos = Convert.ToInt32(oneMatch.Groups[2].Value);
                            }

                            strRow = strRow.PadRight(intStartPos + intNumberOfPos, ' ');
                            drImport[intY] = strRow.Substring(intStartPos, intNumberOfPos);

                        }
                        dtImport.Rows.Add(drImport);
                    }
                    intCount++;
                }
                dtImport.Dispose();
                file.Close(); // close the file
                file.Dispose();
            }

            return dtImport;
        }

        public DataTable ImportFileXMLTAB(string strContent, string strDelimiter, string strWrapper, int intHeaderInLine, DataTable dtColumnsSettings)
        {
            int intNumberOfColumns = 0;
            DataTable dtImport = new DataTable();

            for (int intX = 0; intX < dtColumnsSettings.Rows.Count; intX++)
            {
                dtImport.Columns.Add(dtColumnsSettings.Rows[intX]["ColumnSetting2"].ToString(),typeof(string));
            }
            int intCountRows = 0;
            using (StringReader file = new StringReader(strContent))
            {

                string strRow;
                while (file.Peek() >= 0)
                {
                    strRow = file.ReadLine();
                    if (strRow.Trim() != "" && intCountRows >= intHeaderInLine)
                    {
                        string[] strSplitt;
                        if (strDelimiter == "")
                        {
                            strSplitt = CSVSplit(strRow, "¦", strWrapper);
                        }
                        else
                        {
                            strSplitt = CSVSplit(strRow, strDelimiter, strWrapper);
                        }

                        intNumberOfColumns = strSplitt.GetLength(0);
                        System.Data.DataRow drP10Export = dtImport.NewRow();

                        int intColumnSettingsNr = 0;

                        for (int intI = 0; intI < intNumberOfColumns; intI++)
                        {

                            if (dtColumnsSettings.Rows.Count != intColumnSettingsNr && intI == Convert.ToInt32(dtColumnsSettings.Rows[intColumnSettingsNr]["ColumnSetting1"]) - 1)
                            {
                                drP10Export[intColumnSettingsNr] = strSplitt[intI];
                                intColumnSettingsNr++;
                            }

                        }
                        dtImport.Rows.Add(drP10Export);
                    }
                    intCountRows++;
                }
                dtImport.Dispose();
                file.Close(); // close the file
                file.Dispose();
            }


            return dtImport;
        }

        public DataTable ImportFileDelimited(string strInputFilePath, string strDelimiter, string strWrapper, int intHeaderInLine, string strEncoding, DataTable dtColumnsSettings)
        {
            int intNumberOfColumns = 0;
            DataTable dtImport = new DataTable();

            for (int intX = 0; intX < dtColumnsSettings.Rows.Count; intX++)
            {
                dtImport.Columns.Add(dtColumnsSettings.Rows[intX]["ColumnSetting2"].ToString(),typeof(string));
            }
            int intCountRows = 0;
            using (StreamReader file = new StreamReader(strInputFilePath, Encoding.GetEncoding(strEncoding)))
            {

                string strRow;
                while (file.Peek() >= 0)
                {
                    strRow = file.ReadLine();
                    if (strRow.Trim() != "" && intCountRows >= intHeaderInLine)
                    {
                        string[] strSplitt;
                        if (strDelimiter == "")
                        {
                            strSplitt = CSVSplit(strRow, "¦", strWrapper);
                        }
                        else
                        {
                            strSplitt = CSVSplit(strRow, strDelimiter, strWrapper);
                        }

                        intNumberOfColumns = strSplitt.GetLength(0);
                        System.Data.DataRow drP10Export = dtImport.NewRow();

                        int intColumnSettingsNr = 0;

                        for (int intI = 0; intI < intNumberOfColumns; intI++)
                        {

                            if (dtColumnsSettings.Rows.Count != intColumnSettingsNr && intI == Convert.ToInt32(dtColumnsSettings.Rows[intColumnSettingsNr]["ColumnSetting1"]) - 1)
                            {
                                drP10Export[intColumnSettingsNr] = strSplitt[intI];
                                intColumnSettingsNr++;
                            }

                        }
                        dtImport.Rows.Add(drP10Export);
                    }
                    intCountRows++;
                }
                dtImport.Dispose();
                file.Close(); // close the file
                file.Dispose();
            }


            return dtImport;
        }

        public string[] CSVSplit(string strInput, string strDelimiter, string strWrapper)
        {

            if (strDelimiter == "\\t")
            {
                strDelimiter = "\t";
            }
            if (strWrapper != "")
            {
                strInput = strInput + " ";
            }
            string[] arrString = new string[0];


            int intI = 0;
            int intArraySize = 0;
            int intStartPos = 0;


            try
            {
                if (strWrapper == "")
                {
                    for (; intI < strInput.Length; intI++)
                    {
                        if (strInput[intI] == (strDelimiter[0]))
                        {
                            System.Array.Resize(ref arrString, arrString.Length + 1);
                            arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                            intStartPos = intI + 1;
                            intArraySize++;
                        }
                    }
                    System.Array.Resize(ref arrString, arrString.Length + 1);
                    arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                }
                bool boolEapSetPresent = false;
                if (strWrapper != "")
                {
                    if (strInput[intI] == strWrapper[0])
                    {
                        intI++;
                        intStartPos++;
                        boolEapSetPresent = true;
                    }
                    while (intI < strInput.Length)
                    {
                        if (strInput[intI] == (strDelimiter[0]) && !boolEapSetPresent)
                        {
                            if (strInput[intStartPos] == strWrapper[0])
                            {
                                intStartPos++;
                            }
                            System.Array.Resize(ref arrString, arrString.Length + 1);
                            arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                            if (strInput[intI + 1] == (strWrapper[0]))
                            {
                                intI++;
                                intStartPos++;
                                boolEapSetPresent = true;
                            }
                            intStartPos = intI + 1;
                            intArraySize++;
                        }
                        else if (strInput[intI] == strWrapper[0] && strInput[intI + 1] == (strDelimiter[0]))
                        {
                            System.Array.Resize(ref arrString, arrString.Length + 1);
                            arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                            intI++;
                            intI++;
                            if (intI >= strInput.Length)
                            {
                                break;
                            }
                            if (strInput[intI] == strWrapper[0] && strInput[intI + 1] == strWrapper[0])
                            {
                                intStartPos = intI + 1;
                                boolEapSetPresent = true;
                            }
                            else if (strInput[intI] == strWrapper[0])
                            {
                                intI++;
                                intStartPos = intI;
                                boolEapSetPresent = true;
                            }
                            else
                            {
                                boolEapSetPresent = false;
                                intI--;
                                intStartPos = intI + 1;
                            }
                            intArraySize++;
                        }
                        intI++;
                    }
                    intI--;
                    intI--;

                    if (strInput[intI] == strWrapper[0])
                    {
                        System.Array.Resize(ref arrString, arrString.Length + 1);
                        arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                    }
                    else
                    {
                        intI++;
                        System.Array.Resize(ref arrString, arrString.Length + 1);
                        arrString[intArraySize] = strInput.Substring(intStartPos, intI - intStartPos);
                    }
                }

            }
            catch
            {
                // The catch returns the partly filled array with its first element replaced by the
                // whole line. If no field had been added yet, element zero is added first.
                if (arrString.Length == 0)
                    System.Array.Resize(ref arrString, 1);
                arrString[0] = strInput;
                return arrString;
            }


            return arrString;

        }

        public string ConvertXMLToTXT(string strInputFilePath, string strEncoding)
        {
            strXML = TrimXML(strInputFilePath, strEncoding);
            intIndex = 0;
            NoLineBreaks();
            strXML = ConvertXMLToTAB(strXML);
            return strXML;
        }
        private string TrimXML(string strFilepath, string strEncoding)
        {

            var sb = new StringBuilder();

            using (StreamReader file = new StreamReader(strFilepath, Encoding.GetEncoding(strEncoding)))
            {
                while (file.Peek() >= 0)
                {
                    string strRow = file.ReadLine();
                    for (int i = 0; i < strRow.Length; )
                    {
                        if (strRow.Substring(i, 1) != " " && strRow.Substring(i, 1) != "\t")
                        {
                            break;
                        }
                        strRow = strRow.Substring(1, strRow.Length - 1);
                    }

                    for (int i = strRow.Length - 1; i >= 0; i--)
                    {
                        if (strRow.Substring(i, 1) != " " && strRow.Substring(i, 1) != "\t")
                        {
                            break;
                        }
                        strRow = strRow.Substring(0, strRow.Length - 1);
                        i = strRow.Length;
                    }

                    for (int i = strRow.Length - 1; i >= 0; i--)
                    {
                        if (i > 1)
                        {
                            if (strRow.Substring(i - 1, 1) == "/" && strRow.Substring(i, 1) == ">")
                            {
                                int intEndElement = i;

                                int intX = intEndElement;
                                for (; intX >= 0; intX--)
                                {

                                    if (strRow.Substring(intX, 1) == "<")
                                    {
                                        break;
                                    }

                                }
                                strRow = strRow.Substring(0, intX) + strRow.Substring(i + 1, strRow.Length - (i + 1));
                                i = intX;

                            }
                            else if (strRow.Substring(i - 1, 1) == " " && strRow.Substring(i, 1) == "<" && strRow.Substring(i + 1, 1) != "/")
                            {
                                int intSpaceElement = i;
                                int intX = intSpaceElement;
                                for (; intX >= 0; intX--)
                                {
                                    if (strRow.Substring(intX, 1) == ">")
                                    {
                                        break;
                                    }
                                }
                                strRow = strRow.Substring(0, intX + 1) + strRow.Substring(i, strRow.Length - i);
                                i = intX;
                            }
                        }
                    }
                    for (int i = 0; i < strRow.Length; )
                    {
                        if (strRow.Substring(i, 1) != " " && strRow.Substring(i, 1) != "\t")
                        {
                            break;
                        }
                        strRow = strRow.Substring(1, strRow.Length - 1);
                    }

                    for (int i = strRow.Length - 1; i >= 0; i--)
                    {
                        if (strRow.Substring(i, 1) != " " && strRow.Substring(i, 1) != "\t")
                        {
                            break;
                        }
                        strRow = strRow.Substring(0, strRow.Length - 1);
                        i = strRow.Length;
                    }

                    sb.Append(strRow);
                }
                file.Close();
            }
            return sb.ToString();
        }
        private void NoLineBreaks()
        {
            bool boolStartElementFound = false;
            while (intIndex < strXML.Length)
            {
                if (strXML.Substring(intIndex, 1) == "<" && strXML.Substring(intIndex + 1, 1) == "?")
                {
                    while (intIndex < strXML.Length)
                    {
                        if (strXML.Substring(intIndex, 1) == ">")
                        {
                            break;
                        }
                        intIndex++;
                    }
                    strXML = strXML.Substring(0, intIndex + 1) + "\r\n" + strXML.Substring(intIndex + 1, strXML.Length - (intIndex + 1));
                    intIndex = intIndex + 3;
                }

                if (strXML.Substring(intIndex, 1) == "<" && !boolStartElementFound)
                {
                    int intStartElement = intIndex;
                    boolStartElementFound = true;
                    while (intIndex < strXML.Length)
                    {
                        if (strXML.Substring(intIndex, 1) == ">" || strXML.Substring(intIndex, 1) == " ")
                        {

                            string strElementName = strXML.Substring(intStartElement + 1, intIndex - (intStartElement + 1));
                            if (strXML.Substring(intIndex, 1) == " ")
                            {
                                while (intIndex < strXML.Length)
                                {
                                    if (strXML.Substring(intIndex, 1) == "/" && strXML.Substring(intIndex + 1, 1) == ">")
                                    {
                                        boolStartElementFound = false;
                                        strXML = strXML.Substring(0, intIndex + 2) + "\r\n" + strXML.Substring(intIndex + 2, strXML.Length - (intIndex + 2));
                                        intIndex = intIndex + 2;
                                        break;
                                    }
                                    else if (strXML.Substring(intIndex, 1) == ">")
                                    {
                                        intIndex++;
                                        break;
                                    }
                                    intIndex++;
                                }
                            }
                            break;
                        }
                        intIndex++;
                    }
                }
                if (intIndex > strXML.Length - 2)
                {
                    break;
                }
                if (strXML.Substring(intIndex, 1) == "<" && strXML.Substring(intIndex + 1, 1) == "/")
                {
                    if (boolStartElementFound)
                    {
                        while (intIndex < strXML.Length)
                        {
                            if (strXML.Substring(intIndex, 1) == ">")
                            {
                                break;
                            }
                            intIndex++;
                        }
                        intIndex++;
                        boolStartElementFound = false;
                        strXML = strXML.Substring(0, intIndex) + "\r\n" + strXML.Substring(intIndex, strXML.Length - intIndex);
                        break;
                    }
                }

                if (strXML.Substring(intIndex, 1) == "<")
                {
                    if (boolStartElementFound)
                    {
                        if (strXML.Substring(intIndex - 1, 1) != "\n")
                        {
                            strXML = strXML.Substring(0, intIndex) + "\r\n" + strXML.Substring(intIndex, strXML.Length - intIndex);
                        }

                        NoLineBreaks();
                    }
                }
                intIndex++;
            }
            System.Windows.Forms.Application.DoEvents();


        }

        private string ConvertXMLToTAB(string strXML)
        {

            var sb = new StringBuilder();
            using (StringReader file = new StringReader(strXML))
            {
                string strRow;
                while ((strRow = file.ReadLine()) != null)
                {


                    if (strRow.Length > 0 && strRow.Substring(0, 1) == "<")
                    {
                        strRow = strRow.Substring(1, strRow.Length - 1);
                    }


                    strRow = strRow.Replace("<", "\t").Replace(">", "\t");
                    if (strRow.Length != 0)
                    {
                        sb.Append(strRow + "\r\n");
                    }


                }
            }
            return sb.ToString();
        }
        private string ReadTextFile(string strPath, string strEncoding)
        {
            string result = "";
            using (StreamReader sr = new StreamReader(strPath, Encoding.GetEncoding(strEncoding)))
            {
                result = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
            }
            return result;
        }
    }
}
