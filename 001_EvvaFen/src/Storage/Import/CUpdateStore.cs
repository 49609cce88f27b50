/*
 * Works on UpdateTrans rows and the dbo.Transactions rows that share their UpdateID. Accepting
 * adds each listed UpdateID's transaction sums to account balances and sets its UpdateType inside
 * one SQL transaction. Deleting removes one account's transactions, then removes the UpdateTrans
 * rows if none remain. UpdateDV stores transaction counts in DV, and the last public method
 * deletes UpdateTrans rows tagged with the negated current user ID. ID lists are inlined into SQL
 * text only after ToUpdateIDList has parsed each entry as a number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace EvvaFen.Storage.Import
{
    internal class CUpdateStore
    {
		#region Public methods
		/// <summary>
		/// Runs as one batch. It sums Amount per UpdateID and AccountID for listed rows with
		/// UpdateType below zero, adds each sum to Accounts.Balance through a cursor, then sets
		/// UpdateType for every listed ID. Example: IDs 7 and 8 holding 100.00 and -20.00 for
		/// account 3 raise its balance by 80.00. Rows already at a non-negative UpdateType add
		/// nothing, so repeating a call with a non-negative updateType does not add twice.
		/// </summary>
		public void AcceptAllUpdateIDAndUpdateAccountBalance(List<string> updateIDs, short updateType)
		{

			using (SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString))
			{
				myConnection.Open();
				SqlTransaction myTransaction = myConnection.BeginTransaction("AcceptUpdate");
				try
				{
					// Replace swaps the @UpdateID placeholder for the literal list. An empty list
					// leaves IN() empty, which SQL Server rejects, so the call fails and rolls
					// back.
					SqlCommand myCommand =
						new SqlCommand(@"If Object_Id('Tempdb..#TempUpdateInfo') IS NOT NULL DROP TABLE #TempUpdateInfo

--Read sum per AccountID
SELECT 
  SUM(Transactions.Amount) AS 'SumImported',
  Transactions.AccountID AS 'AccountID'
INTO #TempUpdateInfo
FROM dbo.Transactions WITH (NOLOCK) INNER JOIN 
  dbo.UpdateTrans WITH (NOLOCK) ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.UpdateID IN(@UpdateID) AND UpdateType < 0
GROUP BY UpdateTrans.UpdateID, Transactions.AccountID

--Updating balance + sum imported per AccountID
DECLARE @ACCOUNT_ID INT
DECLARE @SUM_IMPORTED DECIMAL(20,2)

DECLARE CUR_ID CURSOR FAST_FORWARD
FOR
SELECT AccountID, SumImported  FROM  #TempUpdateInfo
OPEN CUR_ID
FETCH NEXT FROM CUR_ID INTO @ACCOUNT_ID, @SUM_IMPORTED;
WHILE @@FETCH_STATUS = 0
  BEGIN
	  UPDATE dbo.Accounts set Balance = Balance + @SUM_IMPORTED where AccountID = @ACCOUNT_ID
      FETCH NEXT FROM CUR_ID INTO @ACCOUNT_ID, @SUM_IMPORTED;
  END
CLOSE CUR_ID
DEALLOCATE CUR_ID

--Accept UpdateID
UPDATE UpdateTrans SET UpdateType = @UpdateType WHERE UpdateID IN(@UpdateID)".Replace("@UpdateID", ToUpdateIDList(updateIDs)), myConnection, myTransaction) { CommandTimeout = 3600 };
					myCommand.Parameters.AddWithValue("@UpdateType", updateType);
					myCommand.ExecuteNonQuery();
					// Commit follows the whole batch, so balances and UpdateType change together
					// or not at all.
					myTransaction.Commit();
				}
				catch (Exception ex)
				{
					try
					{
						myTransaction.Rollback();
					}
					catch (Exception exRollBack)
					{
						// A failing rollback replaces the original error message with the
						// rollback's own.
						throw new Exception("AcceptUpdateIDAndUpdateAccountBalance - Transaction RollBack Error: " + exRollBack.Message);
					}
					throw new Exception("AcceptUpdateIDAndUpdateAccountBalance - Transaction RollBack Performed: " + ex.Message);
				}
			}
		}
		/// <summary>
		/// Takes a comma-separated ID string such as "12,15" and uses three separate connections
		/// without a transaction. The second query checks the whole list, so UpdateTrans rows are
		/// removed only when none of the listed IDs has any transaction left. If 15 still holds
		/// rows for another account, neither 12 nor 15 is removed.
		/// </summary>
		public void DeleteUpdateIDAccountID(string updateIDs, int accountID)
		{
			try
			{
				string sqlCommandText = @"DELETE FROM dbo.Transactions WHERE Transactions.UpdateID IN (@UpdateID) AND Transactions.AccountID = @AccountID";
				// An empty string splits into one empty entry, which fails parsing and surfaces as
				// DeleteUpdateIDAccountID1 before anything is deleted.
				sqlCommandText = sqlCommandText.Replace("@UpdateID", ToUpdateIDList(updateIDs.Split(',')));
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				SqlCommand sqlCommand = new SqlCommand(sqlCommandText, myConnection) { CommandTimeout = 3600 };
				sqlCommand.Parameters.AddWithValue("@AccountID", accountID);
				myConnection.Open();
				sqlCommand.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("DeleteUpdateIDAccountID1: " + ex.Message);
			}
			DataTable dtTransactions = new DataTable();
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				myConnection.Open();
				SqlCommand sqlCommand = myConnection.CreateCommand();
				string sqlCommandText = @"SELECT 
  Transactions.UpdateID AS 'UpdateID'
FROM dbo.Transactions
WHERE
  Transactions.UpdateID IN (@UpdateID)";
				sqlCommandText = sqlCommandText.Replace("@UpdateID", ToUpdateIDList(updateIDs.Split(',')));
				sqlCommand.CommandText = sqlCommandText;
				sqlCommand.CommandType = CommandType.Text;
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				sqlDataAdapter.Fill(dtTransactions);
				myConnection.Close();
				sqlDataAdapter.Dispose();
			}
			catch (Exception ex)
			{
				throw new Exception("DeleteUpdateIDAccountID2: " + ex.Message);
			}
			if (dtTransactions.Rows.Count == 0)
			{
				try
				{
					String sqlCommandText = @"DELETE FROM dbo.UpdateTrans WHERE UpdateTrans.UpdateID IN (@UpdateID)";
					sqlCommandText = sqlCommandText.Replace("@UpdateID", ToUpdateIDList(updateIDs.Split(',')));
					SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
					SqlCommand sqlCommand = new SqlCommand(sqlCommandText, myConnection);
					sqlCommand.CommandTimeout = 3600;
					myConnection.Open();
					sqlCommand.ExecuteNonQuery();
					myConnection.Close();
				}
				catch (Exception ex)
				{
					throw new Exception("DeleteUpdateIDAccountID3: " + ex.Message);
				}
			}
		}
		/// <summary>
		/// Counts the transactions for each UpdateTrans row with a positive UpdateType and a NULL
		/// DV, then writes each count into DV. The right outer join keeps rows that have no
		/// transactions, and COUNT(TransID) ignores the NULLs, so those rows get 0. Once written,
		/// DV is no longer NULL, so later calls skip those rows.
		/// </summary>
		public void UpdateDV()
		{
			DataTable dtDV = new DataTable();
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				myConnection.Open();
				SqlCommand sqlCommand = myConnection.CreateCommand();
				sqlCommand.CommandText = @"SELECT 
  UpdateTrans.UpdateID AS 'UpdateID',
  COUNT(Transactions.TransID) AS 'CountTrans',
  UpdateTrans.UpdateType AS 'UpdateType'
FROM dbo.Transactions RIGHT OUTER JOIN
  dbo.UpdateTrans ON Transactions.UpdateID = UpdateTrans.UpdateID
WHERE
  UpdateTrans.DV IS NULL AND 
  UpdateTrans.UpdateType > 0
GROUP BY UpdateTrans.UpdateID, UpdateTrans.UpdateType";
				sqlCommand.CommandType = CommandType.Text;
				SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
				sqlDataAdapter.Fill(dtDV);
				myConnection.Close();
				sqlDataAdapter.Dispose();
			}
			catch (Exception ex)
			{
				throw new Exception("UpdateDV1: " + ex.Message);
			}
			try
			{
				SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString);
				myConnection.Open();
				// Updates run one by one without a transaction, so an error partway leaves the
				// earlier rows already set.
				for (int i = 0; i < dtDV.Rows.Count; i++)
				{
					SqlCommand myCommand = new SqlCommand(@"UPDATE dbo.UpdateTrans set DV = @DV where UpdateID = @UpdateID", myConnection);
					myCommand.CommandTimeout = 3600;
					myCommand.Parameters.AddWithValue("@DV", Convert.ToInt32(dtDV.Rows[i]["CountTrans"]));
					myCommand.Parameters.AddWithValue("@UpdateID", Convert.ToInt32(dtDV.Rows[i]["UpdateID"]));
					myCommand.ExecuteNonQuery();
				}
				myConnection.Close();
			}
			catch (Exception ex)
			{
				throw new Exception("UpdateDV2: " + ex.Message);
			}
		}
		
		/// <summary>
		/// Deletes rows whose UpdateType equals the negated AppSetting.intUserID. For example, user
		/// 42 removes rows with UpdateType -42, a negative value of the kind
		/// AcceptAllUpdateIDAndUpdateAccountBalance sums.
		/// </summary>
		public void DeleteUpdateIDUpdateTypeMinusUserID()
		{
			using (SqlConnection myConnection = new SqlConnection(AppSetting.strConnectionString))
			{
				myConnection.Open();
				SqlTransaction myTransaction = myConnection.BeginTransaction("DeleteUpdateID");
				string sqlCommand = @"DELETE FROM dbo.UpdateTrans WHERE UpdateTrans.UpdateType = @MinusUserID";
				try
				{
					SqlCommand myCommand = new SqlCommand(sqlCommand, myConnection, myTransaction) { CommandTimeout = 3600 };
					myCommand.Parameters.AddWithValue("@MinusUserID", AppSetting.intUserID * -1);
					myCommand.ExecuteNonQuery();
					myTransaction.Commit();
				}
				catch (Exception ex)
				{

					try
					{
						myTransaction.Rollback();
					}
					catch (Exception exRollBack)
					{
						throw new Exception("DeleteUpdateIDUpdateTypeMinusUserID - Transaction RollBack Error: " + exRollBack.Message);

					}
					throw new Exception("DeleteUpdateIDUpdateTypeMinusUserID - Transaction RollBack Performed: " + ex.Message);
				}
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Parses each trimmed entry as a long and writes it back in invariant form, so " 0012"
		/// becomes "12" and the joined text holds only digits, minus signs and commas. A
		/// non-numeric entry throws FormatException, and an out-of-range one throws
		/// OverflowException.
		/// </summary>
		private static string ToUpdateIDList(IEnumerable<string> updateIDs)
		{
			List<string> validatedIDs = new List<string>();
			foreach (string updateID in updateIDs)
			{
				validatedIDs.Add(long.Parse(updateID.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			}
			return string.Join(",", validatedIDs);
		}
		#endregion
	}
}
