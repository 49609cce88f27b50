/*
 * Folds the level rows from XML4 into flat rows, working on a table in document order that has a
 * Level column and maybe an Amount column. Three passes each move data between a parent level and
 * the child rows next to it, and after each pass DeleteUnusedRows drops the rows that pass marked
 * by negating their Level: levels 4 into 3, levels 3 and 4 into 2, then level 1 into everything
 * below it. Merged values are joined with "|", parent value first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EvvaFen.Import
{
    class XML4Merge
    {
        /// <summary>
        /// Deleting between passes keeps rows already merged away out of the row ranges the next
        /// pass writes into.
        /// </summary>
        public static void MergeLevels(DataTable dt)
        {
            MergeLevelsFourAndThree(dt);
            DeleteUnusedRows(dt);
            MergeLevelsFourThreeAndTwo(dt);
            DeleteUnusedRows(dt);
            MergeWithFirstLevel(dt);
            DeleteUnusedRows(dt);
        }

        //Delete rows at the end because row deleting can damage "Order by" rows
        private static void DeleteUnusedRows(DataTable dt)
        {
            // Runs from the last row so removing a row does not shift the ones still to be
            // checked; AcceptChanges then completes the removal.
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];

                if (Convert.ToInt32(dr["Level"]) < 0)
                {
                    dr.Delete();
                }
            }

            dt.AcceptChanges();
        }

        /// <summary>
        /// Each level-1 row starts a group, and when the next level-1 row or the last row is
        /// reached its non-empty values are prefixed to every row between. Example: [1 D1], [2 x],
        /// [2 y], [1 D2], [2 z] gives D1 to rows 1 and 2 at row 3 and D2 to row 4 at the last row;
        /// both level-1 rows are marked. Rows before the first level-1 row get nothing.
        /// </summary>
        private static void MergeWithFirstLevel(DataTable dt)
        {
            Dictionary<int, string> levelData = new Dictionary<int, string>();
            int i = 0;
            int indexer = 0;
            Boolean catchData = false;

            foreach (DataRow dr in dt.Rows)
            {
                //Check if record need to be saved
                int level = Convert.ToInt32(dr["Level"]);

                Boolean lastRow = false;

                if (i == dt.Rows.Count - 1)
                {
                    lastRow = true; //We are on the last row
                }

                //Record nees to be saved and merge the data
                if (((level == 1 && catchData) || (lastRow && catchData)))
                {
                    //We could not use Level 1 information!!
                    if (lastRow)
                    {
                        // On the last row the range includes that row itself; if it is an unmarked
                        // level-1 row, AddLevelData stops at it.
                        AddLevelData(dt, indexer, i + 1, levelData);
                    }
                    else
                    {
                        AddLevelData(dt, indexer, i, levelData);
                    }

                    catchData = false;
                }

                //capture the group
                if (level == 1 && !catchData)
                {
                    // The flush above runs first, so the row that ends one group starts the next.
                    // A level-1 row that is last, with no rows after it, is marked but its data
                    // goes nowhere.
                    dr["Level"] = Convert.ToInt32(dr["Level"]) * -1;

                    levelData = CaptureData(dt, dr, levelData);


                    indexer = i;
                    catchData = true;
                }

                i++;
            }
        }

        /// <summary>
        /// Scans from the bottom up, gathering a run of level-4 rows until the level-3 row above
        /// them decides how they merge. With an Amount column, start is the lowest level-4 row of
        /// the run and catchData follows the Amount of the uppermost one read; without it,
        /// catchData is false and start follows the uppermost level-4 row.
        /// </summary>
        private static void MergeLevelsFourAndThree(DataTable dt)
        {
            Boolean hasAmountIfFour = false;
            if (dt.Columns.Contains("Amount"))
            {
                hasAmountIfFour = true;
            }

            Boolean catchData = false;
            int start = -1;

            Boolean firstRun = false;

            //Merge four with the three
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];

                int level = Convert.ToInt32(dr["Level"]);

                if (level == 4 && hasAmountIfFour)
                {
                    if (dr["Amount"].ToString().Trim() == "")
                    {
                        catchData = false;
                    }
                    else
                    {
                        catchData = true;
                    }

                    if (start == -1)
                    {
                        start = i;
                    }
                    firstRun = true;
                }
                else if (level == 4 && !hasAmountIfFour)
                {
                    catchData = false;
                    start = i;
                    firstRun = true;
                }

                // The uppermost level-4 row has an Amount, so the level-3 row is marked and its
                // non-empty values, Level and Amount aside, are prefixed to each row from start up
                // to just below it. Example: [3 Name=X], [4 Amount=5], [4 Amount=7] leaves two
                // level-4 rows with Name X.
                if (level == 3 && catchData && firstRun)
                {
                    DataRow returnDr = dt.Rows[i];
                    returnDr["Level"] = Convert.ToInt32(returnDr["Level"]) * -1;

                    for (int j = start; j > i; j--)
                    {
                        DataRow catchRow = dt.Rows[j];

                        //Move all columns
                        foreach (DataColumn dc in dt.Columns)
                        {
                            string countetRow = returnDr[dc.ColumnName].ToString();

                            if (countetRow != "" && dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                if (catchRow[dc.ColumnName].ToString() != "")
                                {
                                    catchRow[dc.ColumnName] = countetRow + "|" + catchRow[dc.ColumnName].ToString();
                                }
                                else
                                {
                                    catchRow[dc.ColumnName] = countetRow;
                                }
                            }
                        }
                    }

                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    start = -1;
                    firstRun = false;
                }else if (level == 3 && !catchData && firstRun)
                {
                    // Without an Amount on the uppermost level-4 row the flow turns: rows from
                    // start up to just below the level-3 row are marked, and per column their
                    // non-blank values are joined with "|" from the bottom up and appended to the
                    // level-3 row's value. Example: [3 Name=X], [4 Name=a] gives X|a on the
                    // level-3 row.
                    DataRow returnDr = dt.Rows[i];

                    //Move all columns
                    foreach (DataColumn dc in dt.Columns)
                    {
                        string wholeString = "";
                        for (int j = start; j > i; j--)
                        {
                            DataRow catchRow = dt.Rows[j];

                            //In the catches capture all data
                            if (Convert.ToInt32(catchRow["Level"]) > 1)
                            {
                                // Only rows with Level above 1 are marked, and only during the
                                // first column pass, since a negated Level fails this test
                                // afterwards.
                                catchRow["Level"] = Convert.ToInt32(catchRow["Level"]) * -1;
                            }

                            if (dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                string countetRow = catchRow[dc.ColumnName].ToString().Trim();
                                if (countetRow != "" && wholeString != "")
                                {
                                    wholeString = wholeString + "|" + countetRow;
                                }
                                else if (wholeString == "")
                                {
                                    wholeString = countetRow;
                                }
                            }
                        }

                        if (wholeString != "")
                        {
                            // Level and Amount are never set here, because their wholeString stays
                            // empty.
                            if (returnDr[dc.ColumnName].ToString() != "" && dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                returnDr[dc.ColumnName] = returnDr[dc.ColumnName].ToString() + "|" + wholeString;
                            }
                            else
                            {
                                returnDr[dc.ColumnName] = wholeString;
                            }

                        }


                    }


                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    start = -1;
                    firstRun = false;
                }else if ((level < 3 && level > 0) && firstRun)
                {
                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    // A level-1 or level-2 row above a run ends it with no merge; rows with a
                    // negative Level match no branch and are passed over.
                    start = -1;
                    firstRun = false;
                }

            }
        }

        /// <summary>
        /// Same scheme one level up: level-3 and level-4 rows left by the first pass form the run,
        /// and the level-2 row above either pushes its values down into them, when the uppermost
        /// run row has an Amount, or absorbs theirs and marks them.
        /// </summary>
        private static void MergeLevelsFourThreeAndTwo(DataTable dt)
        {
            Boolean hasAmount = false;
            if (dt.Columns.Contains("Amount"))
            {
                hasAmount = true;
            }

            Boolean catchData = false;
            int start = -1; ;

            Boolean firstRun = false;

            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                DataRow dr = dt.Rows[i];

                int level = Convert.ToInt32(dr["Level"]);

                if ((level == 4 || level == 3) && hasAmount)
                {



                    if (dr["Amount"].ToString().Trim() == "")
                    {
                        catchData = false;
                    }
                    else
                    {
                        catchData = true;
                    }

                    if (start == -1)
                    {
                        start = i;
                    }

                    firstRun = true;
                }
                else if (level == 4 || level == 3)
                {

                    // Reached only without an Amount column; start then follows the uppermost
                    // level-3 or level-4 row.
                    if (!hasAmount)
                    {
                        catchData = false;
                        start = i;
                        firstRun = true;
                    }
                }


                if (level == 2 && catchData && firstRun)
                {

                    DataRow returnDr = dt.Rows[i];
                    returnDr["Level"] = Convert.ToInt32(returnDr["Level"]) * -1;

                    for (int j = start; j > i; j--)
                    {
                        DataRow catchRow = dt.Rows[j];

                        //Move all columns
                        foreach (DataColumn dc in dt.Columns)
                        {
                            string countetRow = returnDr[dc.ColumnName].ToString();

                            if (countetRow != "" && dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                if (catchRow[dc.ColumnName].ToString() != "")
                                {
                                    catchRow[dc.ColumnName] = countetRow + "|" + catchRow[dc.ColumnName].ToString();
                                }
                                else
                                {
                                    catchRow[dc.ColumnName] = countetRow;
                                }
                            }
                        }
                    }

                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    start = -1;
                    firstRun = false;
                }else if (level == 2 && !catchData && firstRun)
                {
                    DataRow returnDr = dt.Rows[i];

                    //Move all columns
                    foreach (DataColumn dc in dt.Columns)
                    {
                        string wholeString = "";
                        for (int j = start; j > i; j--)
                        {
                            DataRow catchRow = dt.Rows[j];

                            //In the catches capture all data
                            if (Convert.ToInt32(catchRow["Level"]) > 1)
                            {
                                catchRow["Level"] = Convert.ToInt32(catchRow["Level"]) * -1;
                            }

                            if (dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                string countetRow = catchRow[dc.ColumnName].ToString().Trim();
                                if (countetRow != "" && wholeString != "")
                                {
                                    wholeString = wholeString + "|" + countetRow;
                                }
                                else if (wholeString == "")
                                {
                                    wholeString = countetRow;
                                }
                            }
                        }

                        if (wholeString != "")
                        {
                            if (returnDr[dc.ColumnName].ToString() != "" && dc.ColumnName != "Level" && dc.ColumnName != "Amount")
                            {
                                returnDr[dc.ColumnName] = returnDr[dc.ColumnName].ToString() + "|" + wholeString;
                            }
                            else
                            {
                                returnDr[dc.ColumnName] = wholeString;
                            }

                        }


                    }


                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    start = -1;
                    firstRun = false;
                }else if ((level < 2 && level > 0) && firstRun)
                {
                    //One merge round is done and variabls must be cleared
                    catchData = false;
                    start = -1;
                    firstRun = false;
                }

            }
        }

        /// <summary>
        /// Copies the non-empty values of a level-1 row, keyed by column position and leaving out
        /// Level, into a new dictionary; the one passed in is not read. Amount is kept here, unlike
        /// in the other passes.
        /// </summary>
        private static Dictionary<int, string> CaptureData(DataTable dt, DataRow dr, Dictionary<int, string> levelData)
        {
            levelData = new Dictionary<int, string>();
            foreach (DataColumn dc in dt.Columns)
            {
                int i = dc.Ordinal;

                string value = dr[dc.ColumnName].ToString();

                //Кеш have only values
                if (value != "" && dc.ColumnName != "Level")
                {
                    levelData[i] = value;
                }
            }

            return levelData;
        }

        /// <summary>
        /// Prefixes each captured value to the same column of rows startIndex+1 through endIndex-1,
        /// writing the value alone where the cell is empty: D1 on a cell x gives D1|x.
        /// </summary>
        private static void AddLevelData(DataTable dt, int startIndex, int endIndex, Dictionary<int, string> levelData)
        {

            for (int i = startIndex + 1; i < endIndex; i++)
            {
                DataRow dr = dt.Rows[i];

                //Early break if data already filled
                if (Convert.ToInt32(dr["Level"]) == 1)
                {
                    // A Level of exactly 1 is an unmarked level-1 row, which is only reached when
                    // the range runs through the last row.
                    break; //data alrady filled
                }

                foreach (var item in levelData)
                {
                    if (dr[item.Key].ToString() != "")
                    {
                        dr[item.Key] = item.Value + "|" + dr[item.Key].ToString();
                    }
                    else
                    {
                        dr[item.Key] = item.Value;
                    }

                }
            }
        }

    }
}
