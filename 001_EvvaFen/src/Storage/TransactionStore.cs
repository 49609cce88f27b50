/*
 * Finds transactions whose personal-data text columns contain a search text, across both current
 * transactions and reconciled history, and returns them in one DataTable. GetPersonalData turns
 * GDPRFields into an OR chain of LIKE conditions and splices it into SelectPersonalData. It then
 * binds the two inclusion flags and the wrapped search key as parameters and fills the table.
 * CStorageUtil provides readers that turn DBNull into empty or null values for rows of such
 * tables. Any failure during the load is rethrown as StorageException.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using EvvaFen.BusinessLogic;
using EvvaFen.BusinessLogic.Login;

namespace EvvaFen.Storage
{
    class CTransactionStore
    {
        /// <summary>
        /// Each get builds a new array, so a caller may change the returned copy without affecting
        /// later calls. The names are spliced unquoted into both halves of the query, so each must
        /// resolve as a column in the Transactions join and in the ReconTransHistory join alike.
        /// </summary>
        public static string[] GDPRFields //fields which are containing personal data that could be exposed from the system
        {
            get
            {
                // These 34 names (Ref, RefType, Text, Notes, Extra1 to Extra30) produce 34 LIKE
                // terms in each half of the UNION, all bound to the single @searchKey parameter.
                return new string[]
                {
                    "Ref",
                    "RefType",
                    "Text",
                    "Notes",
                    "Extra1",
                    "Extra2",
                    "Extra3",
                    "Extra4",
                    "Extra5",
                    "Extra6",
                    "Extra7",
                    "Extra8",
                    "Extra9",
                    "Extra10",
                    "Extra11",
                    "Extra12",
                    "Extra13",
                    "Extra14",
                    "Extra15",
                    "Extra16",
                    "Extra17",
                    "Extra18",
                    "Extra19",
                    "Extra20",
                    "Extra21",
                    "Extra22",
                    "Extra23",
                    "Extra24",
                    "Extra25",
                    "Extra26",
                    "Extra27",
                    "Extra28",
                    "Extra29",
                    "Extra30",
                };
            }       
        }

        /// <summary>
        /// $SEARCH is replaced in both halves of the UNION. TransID and TransHistoryID are null in
        /// the half they do not belong to, which tells the row's source table. UNION also drops
        /// rows that are exact duplicates across the two halves. Open transactions (ReconID null)
        /// are searched only when @includeOpenTrans is 1.
        /// </summary>
        const string SelectPersonalData =
@"
SELECT   Transactions.AccountID AS 'AccountID',
  Transactions.Amount AS 'Amount',
  Transactions.Date1 AS 'Date1',
  Transactions.Date2 AS 'Date2',
  Transactions.DevID AS 'DevID',
  Transactions.Extra1 AS 'Extra1',
  Transactions.Extra2 AS 'Extra2',
  Transactions.Extra3 AS 'Extra3',
  Transactions.Extra4 AS 'Extra4',
  Transactions.Extra5 AS 'Extra5',
  Transactions.Extra6 AS 'Extra6',
  Transactions.Extra7 AS 'Extra7',
  Transactions.Extra8 AS 'Extra8',
  Transactions.Extra9 AS 'Extra9',
  Transactions.Extra10 AS 'Extra10',
  Transactions.Extra11 AS 'Extra11',
  Transactions.Extra12 AS 'Extra12',
  Transactions.Extra13 AS 'Extra13',
  Transactions.Extra14 AS 'Extra14',
  Transactions.Extra15 AS 'Extra15',
  Transactions.Extra16 AS 'Extra16',
  Transactions.Extra17 AS 'Extra17',
  Transactions.Extra18 AS 'Extra18',
  Transactions.Extra19 AS 'Extra19',
  Transactions.Extra20 AS 'Extra20',
  Transactions.Extra21 AS 'Extra21',
  Transactions.Extra22 AS 'Extra22',
  Transactions.Extra23 AS 'Extra23',
  Transactions.Extra24 AS 'Extra24',
  Transactions.Extra25 AS 'Extra25',
  Transactions.Extra26 AS 'Extra26',
  Transactions.Extra27 AS 'Extra27',
  Transactions.Extra28 AS 'Extra28',
  Transactions.Extra29 AS 'Extra29',
  Transactions.Extra30 AS 'Extra30',
  Transactions.Amount2 AS 'Amount2',
  Transactions.SAmount2 AS 'SAmount2',
  Transactions.Flag AS 'Flag',
  Transactions.Notes AS 'Notes',
  Transactions.Period AS 'Period',
  Transactions.ReconID AS 'ReconID',
  Transactions.[Ref] AS 'Ref',
  Transactions.RefType AS 'RefType',
  Transactions.SAmount AS 'SAmount',
  Transactions.Text AS 'Text',
  Transactions.TransID AS 'TransID',
null AS 'TransHistoryID',
  Accounts.Account AS 'Account',
  Accounts.AccountType AS 'AccountType',
  Accounts.ReconGroupID AS 'ReconGroupID'
FROM dbo.Transactions INNER JOIN
  dbo.Accounts ON Transactions.AccountID = Accounts.AccountID
   WHERE
    (@includeOpenTrans = 1 OR ReconID IS NOT NULL) AND
	(
    $SEARCH)
	UNION
	SELECT  ReconTransHistory.AccountID AS 'AccountID',
  ReconTransHistory.Amount AS 'Amount',
  ReconTransHistory.Date1 AS 'Date1',
  ReconTransHistory.Date2 AS 'Date2',
  ReconTransHistory.DevID AS 'DevID',
  ReconTransHistory.Extra1 AS 'Extra1',
  ReconTransHistory.Extra2 AS 'Extra2',
  ReconTransHistory.Extra3 AS 'Extra3',
  ReconTransHistory.Extra4 AS 'Extra4',
  ReconTransHistory.Extra5 AS 'Extra5',
  ReconTransHistory.Extra6 AS 'Extra6',
  ReconTransHistory.Extra7 AS 'Extra7',
  ReconTransHistory.Extra8 AS 'Extra8',
  ReconTransHistory.Extra9 AS 'Extra9',
  ReconTransHistory.Extra10 AS 'Extra10',
  ReconTransHistory.Extra11 AS 'Extra11',
  ReconTransHistory.Extra12 AS 'Extra12',
  ReconTransHistory.Extra13 AS 'Extra13',
  ReconTransHistory.Extra14 AS 'Extra14',
  ReconTransHistory.Extra15 AS 'Extra15',
  ReconTransHistory.Extra16 AS 'Extra16',
  ReconTransHistory.Extra17 AS 'Extra17',
  ReconTransHistory.Extra18 AS 'Extra18',
  ReconTransHistory.Extra19 AS 'Extra19',
  ReconTransHistory.Extra20 AS 'Extra20',
  ReconTransHistory.Extra21 AS 'Extra21',
  ReconTransHistory.Extra22 AS 'Extra22',
  ReconTransHistory.Extra23 AS 'Extra23',
  ReconTransHistory.Extra24 AS 'Extra24',
  ReconTransHistory.Extra25 AS 'Extra25',
  ReconTransHistory.Extra26 AS 'Extra26',
  ReconTransHistory.Extra27 AS 'Extra27',
  ReconTransHistory.Extra28 AS 'Extra28',
  ReconTransHistory.Extra29 AS 'Extra29',
  ReconTransHistory.Extra30 AS 'Extra30',
  ReconTransHistory.Amount2 AS 'Amount2',
  ReconTransHistory.SAmount2 AS 'SAmount2',
  ReconTransHistory.Flag AS 'Flag',
  ReconTransHistory.Notes AS 'Notes',
  ReconTransHistory.Period AS 'Period',
  ReconTransHistory.ReconID AS 'ReconID',
  ReconTransHistory.[Ref] AS 'Ref',
  ReconTransHistory.RefType AS 'RefType',
  ReconTransHistory.SAmount AS 'SAmount',
  ReconTransHistory.Text AS 'Text',
  null AS 'TransID',
  ReconTransHistory.TransHistoryID AS 'TransHistoryID',
  Accounts.Account AS 'Account',
  Accounts.AccountType AS 'AccountType',
  Accounts.ReconGroupID AS 'ReconGroupID'
FROM dbo.ReconTransHistory INNER JOIN
  dbo.Accounts ON ReconTransHistory.AccountID = Accounts.AccountID
  WHERE
    @includeHistory = 1 AND (
    $SEARCH)
";

        /// <summary>
        /// searchKey is matched as a substring. For example, "ann" is sent as "%ann%" and matches
        /// "Joanna". Any % or _ inside searchKey is not escaped, so it acts as a LIKE wildcard.
        /// With both flags false, only reconciled rows of Transactions are searched.
        /// </summary>
        public DataTable GetPersonalData(string searchKey, bool includeOpenTransactions, bool includeHistory)
        {            
            // Returned with no rows when nothing matches.
            DataTable outTable = new DataTable();
             
            
            // With N fields this builds "OR f1 LIKE @searchKey " through "OR fN LIKE @searchKey ";
            // the trailing space keeps "@searchKey" apart from the next "OR". Substring(3) removes
            // the leading "OR ", so GDPRFields must never be empty.
            string searchTerms = "";
            foreach (var field in GDPRFields)
            {
                searchTerms += "OR " + field + " LIKE @searchKey ";
            }
            searchTerms = searchTerms.Substring(3);

            // String.Replace substitutes every occurrence, so both UNION halves receive the same
            // condition text.
            var pSelectText = CTransactionStore.SelectPersonalData.Replace("$SEARCH", searchTerms);
            try
            {
                // Runs inside the try, so any exception from this login check is also reported as
                // a StorageException.
                CLoginHandler.CheckUserLogInDate();
                SqlCommand cmdLoadTransactions;
                SqlDataAdapter adtLoadTransactions;
                SqlConnection myConnection;
                myConnection = new SqlConnection(AppSetting.strConnectionString);
                cmdLoadTransactions = new SqlCommand(pSelectText, myConnection);
                cmdLoadTransactions.CommandTimeout = 3600; // 1 hour
                // The flags are sent as 1 or 0 to match the "= 1" tests in the query text.
                cmdLoadTransactions.Parameters.AddWithValue("@includeOpenTrans", includeOpenTransactions ? 1 : 0);
                cmdLoadTransactions.Parameters.AddWithValue("@includeHistory", includeHistory ? 1 : 0);
                cmdLoadTransactions.Parameters.AddWithValue("@searchKey", "%" + searchKey + "%");
                myConnection.Open();
                adtLoadTransactions = new SqlDataAdapter(cmdLoadTransactions);
                // The DataTable's columns come from the query's aliases, such as TransID and
                // TransHistoryID, which are the names the CStorageUtil readers are given.
                adtLoadTransactions.Fill(outTable);
                myConnection.Close();

                adtLoadTransactions.Dispose();
            }
            catch (Exception e)
            {
                // The original exception is kept as the inner exception. The caller never receives
                // a partly filled table from this method.
                throw new StorageException("Error Can't load transactions", e);
            }

            return outTable;
            
        }
    }

    class CStorageUtil
    {
        /// <summary>
        /// Returns the empty string for DBNull, and also for any non-string value, since "as
        /// string" yields null and is not converted. An int 5 in the column therefore returns "".
        /// DataRow.IsNull throws ArgumentException when the column does not exist.
        /// </summary>
        public static string GetText(DataRow row, string columnName)
        {
            if (row.IsNull(columnName))
            {
                return string.Empty;
            }
            return row[columnName] as string ?? string.Empty;
        }

        /// <summary>
        /// Returns null for DBNull, else the value converted to T.
        /// </summary>
        public static T? GetValue<T>(DataRow row, string columnName) where T : struct
        {
            if (row.IsNull(columnName))
            {
                return null;
            }
            // Convert.ChangeType performs the conversion. For example, a string "42" read as int
            // gives 42, while "abc" throws FormatException to the caller.
            return (T)Convert.ChangeType(row[columnName], typeof(T));
        }
    }
}
