/*
 * Streams an XML file and turns up to four configured kinds of element, the levels, into rows of a
 * DataTable whose columns come from a settings table. GetImportElementToCatch first parses
 * XMLElement(...) settings into one LevelCatch list per level. While reading, GetElementAdress
 * keeps the path of open elements, CheckElementAddressAndGetValueXML stores text and attribute
 * values whose path ends with a configured address, and AddRowData turns a level's stored values
 * into one row when that level's element closes. The rows are then sorted by their Order number
 * and handed to XML4Merge.MergeLevels.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using System.Text;
using System.Text.RegularExpressions;
using Elravik.Import;
using System.Linq;

namespace EvvaFen.Import
{
    class XML4
    {
        /// <summary>
        /// Options for Import: the four element names that open a level, and an optional namespace
        /// URI that some node of the file must carry, or Import throws once reading and merging are
        /// done.
        /// </summary>
        public class SettingsXML
        {
            public string CheckNameSpaceUri { get; set; }
            public string FirstLevelElement { get; set; }
            public string SecondLevelElement { get; set; }
            public string ThirdLevelElement { get; set; }
            public string FourthLevelElement { get; set; }
        }

        /// <summary>
        /// One value to catch: the element path it is read from, an optional attribute name (empty
        /// means the element's text), the result column, and the value gathered for the level
        /// element now open, which AddRowData resets to null.
        /// </summary>
        public class LevelCatch
        {
            public string ElementAdress { get; set; }
            public string Attribute { get; set; }
            public string ColumnName { get; set; }
            public string Value { get; set; }
        }

        public static DataTable Import(string filePath, string encoding, DataTable columnsSettings, SettingsXML settingsXML)
        {
            DataTable dtImport = new DataTable();
            List<LevelCatch> firstLevelsCatch = new List<LevelCatch>();
            List<LevelCatch> secondLevelsCatch = new List<LevelCatch>();
            List<LevelCatch> thirdLevelsCatch = new List<LevelCatch>();
            List<LevelCatch> forthLevelsCatch = new List<LevelCatch>();

            //Get elemets for importing structure
            GetImportElementToCatch(columnsSettings, firstLevelsCatch, secondLevelsCatch, thirdLevelsCatch, forthLevelsCatch);

            // Level and Order come before the configured columns; Order is removed again after
            // sorting, while Level stays for the merge.
            dtImport.Columns.Add("Level", typeof(int));
            dtImport.Columns.Add("Order", typeof(int));

            //Add columns in data table
            foreach (DataRow dr in columnsSettings.Rows)
            {
                dtImport.Columns.Add(dr["ColumnSetting2"].ToString(), typeof(string));
            }

            //Encoding
            System.Text.Encoding enc;

            // A blank encoding name falls back to Encoding.Default; the StreamReader does the
            // decoding, so this choice decides how the file's bytes are read.
            if (encoding.Trim() != "")
            {
                enc = System.Text.Encoding.GetEncoding(encoding);
            }
            else
            {
                enc = System.Text.Encoding.Default;
            }

            //Check name space
            Boolean hasNameSpace = false;
            // hasNameSpace stays true until some node's NamespaceURI equals the configured URI;
            // with no URI set, no check is made.
            if (settingsXML.CheckNameSpaceUri != null)
            {
                hasNameSpace = true;
            }
            Boolean levelOneInOrder = false;
            Boolean levelTwoInOrder = false;
            Boolean levelThreeInOrder = false;
            Boolean levelFourInOrder = false;
            // order numbers level elements in the order they open; each level keeps its own flag,
            // Order number and depth, and the 999 depths are only read once the matching flag is
            // set.
            int order = 0;
            int firstLevelOrderNr = -1;
            int secondLevelOrderNr = -1;
            int thirdLevelOrderNr = -1;
            int fourthLevelOrderNr = -1;
            int whichLevel = 0;

            //Get the element address - The array
            List<string> completeElementAdress = new List<string>();
            int elementDepth = -1;

            int currentDepth = 999;
            int secondDepth = 999;
            int thirdDepth = 999;
            int fourthDepth = 999;

            using (StreamReader sr = new StreamReader(filePath, enc))
            {
                using (XmlReader xr = XmlReader.Create(sr))
                {
                    while(xr.Read())
                    {
                        if (hasNameSpace && (settingsXML.CheckNameSpaceUri == xr.NamespaceURI ))
                        {                        
                            hasNameSpace = false;
                        }

                        //Get the element address
                        elementDepth = GetElementAdress(xr, completeElementAdress, elementDepth);

                        // These flushes run before the level starts below. A level's row is
                        // written at the first node whose depth is at or above that level
                        // element's own depth: its EndElement, or, for a self-closing element, the
                        // next node at that depth or higher. Level 1 is checked first, so when
                        // several levels close on one node, level 1's row is added before level
                        // 2's.
                        if (levelOneInOrder && xr.Depth <= currentDepth)
                        {
                            //LevelOne                        
                            AddRowData(dtImport, firstLevelsCatch, 1, firstLevelOrderNr);
                            levelOneInOrder = false;
                        }

                        if(levelTwoInOrder && xr.Depth <= secondDepth)
                        {
                            //LevelTwo
                            AddRowData(dtImport, secondLevelsCatch, 2, secondLevelOrderNr);
                            levelTwoInOrder = false;
                        }

                        if(levelThreeInOrder && xr.Depth <= thirdDepth)
                        {
                            //LevelThree
                            AddRowData(dtImport, thirdLevelsCatch, 3, thirdLevelOrderNr);
                            levelThreeInOrder = false;
                        }

                        if(levelFourInOrder && xr.Depth <= fourthDepth)
                        {
                            //LevelFour
                            AddRowData(dtImport, forthLevelsCatch, 4, fourthLevelOrderNr);
                            levelFourInOrder = false;
                        }

                        
                        //Ja ir 1vēlimenis tad noliec līmeņa numuru šobrīd strādāšanai
                        if (xr.NodeType == XmlNodeType.Element && xr.Name == settingsXML.FirstLevelElement)
                        {
                            // Order is taken when the element opens while its row is added when it
                            // closes, so a parent gets a smaller Order than its children even
                            // though its row lands in the table after theirs.
                            whichLevel = 1;
                            levelOneInOrder = true;
                            firstLevelOrderNr = order++;
                            currentDepth = xr.Depth;
                        }

                        if (xr.NodeType == XmlNodeType.Element && xr.Name == settingsXML.SecondLevelElement)
                        {
                            whichLevel = 2;
                            levelTwoInOrder = true;
                            secondLevelOrderNr = order++;
                            secondDepth = xr.Depth;
                        }

                        if (xr.NodeType == XmlNodeType.Element && xr.Name == settingsXML.ThirdLevelElement)
                        {
                            whichLevel = 3;
                            levelThreeInOrder = true;
                            thirdLevelOrderNr = order++;
                            thirdDepth = xr.Depth;
                        }

                        if (xr.NodeType == XmlNodeType.Element && xr.Name == settingsXML.FourthLevelElement)
                        {
                            whichLevel = 4;
                            levelFourInOrder = true;
                            fourthLevelOrderNr = order++;
                            fourthDepth = xr.Depth;
                        }

                        
                        // Values are only caught once some level element has been met; whichLevel
                        // is never reset, and every level's list is offered the node, so a value
                        // is matched by its path alone, not by which level element is open.
                        if (xr.NodeType == XmlNodeType.Text && whichLevel > 0)
                        {
                            CheckElementAddressAndGetValueXML(completeElementAdress, firstLevelsCatch, xr, false);
                            CheckElementAddressAndGetValueXML(completeElementAdress, secondLevelsCatch, xr, false);
                            CheckElementAddressAndGetValueXML(completeElementAdress, thirdLevelsCatch, xr, false);
                            CheckElementAddressAndGetValueXML(completeElementAdress, forthLevelsCatch, xr, false);
                        }

                        // For an element with attributes the path already ends with that element,
                        // so an address naming it matches and the attribute is read from the
                        // reader.
                        if (xr.NodeType == XmlNodeType.Element && xr.HasAttributes && whichLevel > 0)
                        {
                            CheckElementAddressAndGetValueXML(completeElementAdress, firstLevelsCatch, xr, true);
                            CheckElementAddressAndGetValueXML(completeElementAdress, secondLevelsCatch, xr, true);
                            CheckElementAddressAndGetValueXML(completeElementAdress, thirdLevelsCatch, xr, true);
                            CheckElementAddressAndGetValueXML(completeElementAdress, forthLevelsCatch, xr, true);
                        }

                    }
                }

            }

            // Sorting by Order restores opening order, so each parent row precedes its children.
            // Example: Item (level 1, Order 0) holding Line (level 2, Order 1) with text adds
            // Line's row first, at its end element, then Item's; after sorting Item comes first.
            dtImport.DefaultView.Sort = "Order";
            dtImport = dtImport.DefaultView.ToTable();
            dtImport.Columns.Remove("Order");

            XML4Merge.MergeLevels(dtImport);

            if (hasNameSpace)
            {
                throw new Exception("Could not find Name Space Uri: " + settingsXML.CheckNameSpaceUri);
            }


            return dtImport;

        }

        /// <summary>
        /// Offers the current node to each LevelCatch of one level. The address
        /// "&lt;Item&gt;&lt;Name&gt;" loses its outer brackets and splits on "&gt;&lt;" into Item
        /// and Name; it matches when these equal the tail of the current path, so [Doc, Item, Name]
        /// matches but [Doc, Name] does not, and an address longer than the path never matches.
        /// </summary>
        private static Boolean CheckElementAddressAndGetValueXML(List<string> completeElementAdress, List<LevelCatch> levelsCatch,  XmlReader xr, Boolean isAttribute)
        {

            foreach (LevelCatch levelCatch in levelsCatch)
            {
                string[] inputStrigSplited = Regex.Split(levelCatch.ElementAdress.TrimStart('<').TrimEnd('>'), "><");

                bool sameAddress = false;

                
                int inputStrigSplitedCount = inputStrigSplited.Count() - 1;
                int completeElementAdressCount = completeElementAdress.Count() - 1;

                while (inputStrigSplitedCount >= 0)
                {
                    if (completeElementAdressCount < 0)
                    {
                        sameAddress = false;
                        break;
                    }

                    if (inputStrigSplited[inputStrigSplitedCount] == completeElementAdress[completeElementAdressCount])
                    {
                        sameAddress = true;
                    }
                    else
                    {
                        sameAddress = false;
                        break;
                    }

                    inputStrigSplitedCount = inputStrigSplitedCount - 1;
                    completeElementAdressCount = completeElementAdressCount - 1;
                }

                
                if (sameAddress)
                {
                    string attribute = levelCatch.Attribute;

                    // Attribute catches take only attribute calls and plain catches only text
                    // calls. The first match sets the value, even to null when the attribute is
                    // missing; later non-blank matches are joined with "|", so two Name texts "a"
                    // and "b" give "a|b".
                    if (isAttribute && attribute != "")
                    {
                        if (levelCatch.Value == null)
                        {
                            levelCatch.Value = xr[attribute];
                        }
                        else
                        {
                            if (xr[attribute] != null && xr[attribute].Trim() != "")
                            {
                                levelCatch.Value = levelCatch.Value + "|" + xr[attribute];
                            }
                        }
                    }
                    else if (!isAttribute && attribute == "")
                    {
                        if (levelCatch.Value == null)
                        {
                            levelCatch.Value = xr.Value;
                        }
                        else
                        {
                            if (xr.Value.Trim() != "")
                            {
                                levelCatch.Value = levelCatch.Value + "|" + xr.Value;
                            }
                        }
                    }
                }

            }

            return false;
        }

        //Pievieno pilno adresi līdz šim elementam
        private static int GetElementAdress(XmlReader xr, List<string> completeElementAdress, int elementDepth)
        {
            // Keeps one name per open depth. A deeper element is pushed, a shallower element or
            // end element pops one name, and an element at the current depth replaces the last
            // name as a sibling. For <A><B><C/></B><D/></A>: A gives [A], B [A,B], C [A,B,C], the
            // end of B [A,B], D [A,D]. Text nodes leave the path unchanged.
            if (xr.NodeType == XmlNodeType.Element && xr.Depth > elementDepth)
            {
                completeElementAdress.Add(xr.Name);
                elementDepth = xr.Depth;

            }
            else if (xr.NodeType == XmlNodeType.Element || xr.NodeType == XmlNodeType.EndElement)
            {
                if (xr.Depth < elementDepth)
                {
                    completeElementAdress.RemoveAt(completeElementAdress.Count - 1);
                    elementDepth = xr.Depth;
                }
            }

            if (xr.NodeType == XmlNodeType.Element && xr.Depth == elementDepth)
            {
                completeElementAdress[completeElementAdress.Count - 1] = xr.Name;
                elementDepth = xr.Depth;

            }

            return elementDepth;
        }


        /// <summary>
        /// Every settings cell from the third column on whose text starts with XMLElement( is
        /// parsed as XMLElement('level','address','attribute'); levels 1 to 4 add a LevelCatch,
        /// with the row's second column as its column name, to that level's list. Example:
        /// XMLElement('2','&lt;Item&gt;&lt;Name&gt;','') becomes a level-2 text catch on Name
        /// inside Item.
        /// </summary>
        public static void GetImportElementToCatch(DataTable columnsSettings, List<LevelCatch> firstLevelsCatch, List<LevelCatch> secondLevelsCatch, List<LevelCatch> thirdLevelsCatch, List<LevelCatch> forthLevelsCatch)
        {

            for (int i = 0; i < columnsSettings.Rows.Count; i++)
            {
                for (int j = 2; j < columnsSettings.Columns.Count; j++)
                {
                    // Forty spaces of padding let Substring(0, 11) run on short cells without
                    // throwing; Trim removes them again.
                    string text = columnsSettings.Rows[i][j].ToString() + "                                        ";
                    if (text.Trim() != "")
                    {

                        try
                        {
                            if (text.Substring(0, 11) == "XMLElement(")
                            {
                                // When the pattern does not match, Regex.Replace returns the text
                                // unchanged, so lvl is not 1 to 4 and the cell adds nothing.
                                string lvl = Regex.Replace(text.Trim(), @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$1").Trim();

                                string elementAdress = Regex.Replace(text.Trim(), @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$2").Trim();
                                string attribute = Regex.Replace(text.Trim(), @"^XMLElement[(]\s*'(.+)'\s*,\s*'(.+)'\s*,\s*'(.*)'\s*[)]$", "$3").Trim();
                                
                                if (lvl == "1")
                                {
                                    string columnName = columnsSettings.Rows[i][1].ToString();
                                    firstLevelsCatch.Add(new LevelCatch { ElementAdress = elementAdress, Attribute = attribute, ColumnName = columnName });
                                }else if (lvl == "2")
                                {
                                    string columnName = columnsSettings.Rows[i][1].ToString();
                                    secondLevelsCatch.Add(new LevelCatch { ElementAdress = elementAdress, Attribute = attribute, ColumnName = columnName });
                                }else if (lvl == "3")
                                {
                                    string columnName = columnsSettings.Rows[i][1].ToString();
                                    thirdLevelsCatch.Add(new LevelCatch { ElementAdress = elementAdress, Attribute = attribute, ColumnName = columnName });
                                }else if (lvl == "4")
                                {
                                    string columnName = columnsSettings.Rows[i][1].ToString();
                                    forthLevelsCatch.Add(new LevelCatch { ElementAdress = elementAdress, Attribute = attribute, ColumnName = columnName });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any error while parsing a cell is rethrown with an ImportXML5
                            // prefix, keeping only the message.
                            throw new Exception("ImportXML5: " + ex.Message);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Add data from Catch (if it has values) in Data Table  
        /// </summary>
        /// <param name="dt">Data Table</param>
        /// <param name="levelsCatch">List with LevelCatch</param>
        /// <param name="level">Number 1 to 4</param>
        public static void AddRowData(DataTable dt, List<LevelCatch> levelsCatch, int level, int order)
        {
            // Builds one row for a level element that has closed: each caught non-null value goes
            // to its column, which must exist in dt or the DataRow indexer throws.
            Boolean addData = false;

            DataRow newRow = dt.NewRow();
            newRow["Level"] = level;
            newRow["Order"] = order;

            foreach (LevelCatch levelCatch in levelsCatch)
            {
                if (levelCatch.Value != null)
                {
                    newRow[levelCatch.ColumnName] = levelCatch.Value;
                    addData = true;
                }
                // Every value is reset, used or not, so the next element of this level starts
                // empty.
                levelCatch.Value = null;
            }

            // No row is added when nothing was caught, so that element's Order number is simply
            // absent from the table.
            if (addData)
            {
                dt.Rows.Add(newRow);
            }
        }
    }
}
