/*
 * Stores transaction grid layouts in SQL Server in two tables: TransactionGridLayouts holds
 * layouts that belong to one recon group, and TransactionGridLayoutsStandard holds global layouts
 * shared across groups. A group row whose SGridLayoutID is set stands for a global layout, and the
 * load and list methods then take its name, split and XML from the standard table. Each public
 * method opens its own SqlConnection from AppSetting.strConnectionString and runs one
 * parameterised statement, or two for the update-or-insert methods, and wraps any exception in a
 * StorageException. EncodeSplitInfo packs the split settings into one int on every write, and
 * DecodeSplitInfo unpacks them on every read. The class also keeps per-user state: the layout a
 * user last picked in a recon group, and a free-form per-user layout string.
 */
namespace EvvaFen.Storage
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlClient;
	using EvvaFen.BusinessLogic;
	using EvvaFen.BusinessLogic.Login;

	/// <summary>
	/// CTransactionGridLayoutStore contains functions to save, load and delete a TransactionGridLayout
	/// </summary>
	public class CTransactionGridLayoutStore
	{
		// SQL statements

		private const string SELECT_SGridLayoutID_FROM_GridLayoutID = @"
SELECT
    TransactionGridLayouts.SGridLayoutID
FROM
    TransactionGridLayouts
WHERE
    TransactionGridLayouts.GridLayoutID = @GridLayoutID";

		/// <summary>
		/// Writes a global layout in place; the S-prefixed columns of the standard table mirror the
		/// Name, Split, XML and SplitXML columns of the per-group table.
		/// </summary>
		private const string UPDATE_TransactionGridLayoutStandard = @"
UPDATE TransactionGridLayoutsStandard
SET SName = @SName, SSPlit = @SSplit, SXML = @SXML, SSplitXML = @SSplitXML
WHERE
    TransactionGridLayoutsStandard.SGridLayoutID = @SGridLayoutID";

		/// <summary>
		/// Overwrites a group row's own columns by its GridLayoutID; the row's SGridLayoutID
		/// reference is left as it is.
		/// </summary>
		private const string UPDATE_TransactionGridLayouts = @"
UPDATE TransactionGridLayouts
SET Name = @Name, Split=@Split, XML = @XML, SplitXML = @SplitXML
WHERE
    TransactionGridLayouts.GridLayoutID = @GridLayoutID";

		/// <summary>
		/// The batch inserts and then selects SCOPE_IDENTITY(), so filling a DataTable from it
		/// gives one row whose SGridLayoutID column holds the new key.
		/// </summary>
		private const string INSERT_TransactionGridLayoutsStandard = @"
INSERT INTO TransactionGridLayoutsStandard(SName, SSplit,SXML, SSplitXML)
VALUES (@SName, @SSplit, @SXML, @SSplitXML);
SELECT SCOPE_IDENTITY() AS 'SGridLayoutID'";
		
		/// <summary>
		/// Used both for a group's own layout (SGridLayoutID null, own columns filled) and for a
		/// reference to a global layout (SGridLayoutID set, own columns null); the trailing SELECT
		/// returns the new GridLayoutID.
		/// </summary>
		private const string INSERT_TransactionGridLayouts = @"
INSERT INTO TransactionGridLayouts (SGridLayoutID, ReconGroupID, Name, Split, XML, SplitXML)
VALUES (@SGridLayoutID, @ReconGroupID, @Name, @Split,@XML, @SplitXML)
SELECT SCOPE_IDENTITY() AS 'GridLayoutID'";

		/// <summary>
		/// <see cref="RenameLayout"/>
		/// </summary>
		private const string RENAME_Layout = @"
UPDATE TransactionGridLayouts
SET Name = @Name
WHERE TransactionGridLayouts.GridLayoutID = @LayoutID
";

		/// <summary>
		/// <see cref="RenameLayout"/>
		/// </summary>
		private const string RENAME_GlobalLayout = @"
UPDATE TransactionGridLayoutsStandard
SET SName = @Name
WHERE TransactionGridLayoutsStandard.SGridLayoutID = @LayoutID
";

		private const string UPDATE_ReconGroupGridLayout = @"
UPDATE ReconGroupGridLayout
SET GridLayoutID = @GridLayoutID
WHERE
    ReconGroupGridLayout.UserID = @UserID AND
    ReconGroupGridLayout.ReconGroupID = @ReconGroupID
SELECT @@ROWCOUNT AS 'Count'
";

		/// <summary>
		/// Runs only when the UPDATE above matched no row for this user and recon group.
		/// </summary>
		private const string INSERT_ReconGroupGridLayout = @"
INSERT INTO ReconGroupGridLayout (UserID, ReconGroupID, GridLayoutID)
VALUES (@UserID, @ReconGroupID, @GridLayoutID)
";

		/// <summary>
		/// Returns the layout stored for a user in a recon group; GridLayoutID may be NULL when the
		/// choice was cleared.
		/// </summary>
		private const string SELECT_ReconGroupGridLayout = @"
SELECT GridLayoutID
FROM ReconGroupGridLayout
WHERE
    UserID = @UserID AND
    ReconGroupID = @ReconGroupID
";

		/// <summary>
		/// The LEFT OUTER JOIN keeps group rows that reference no global layout; for those rows
		/// SGridLayoutID and SName come back as NULL, which LoadGridLayoutsList uses to tell own
		/// layouts from global ones.
		/// </summary>
		private static string SELECT_GridLayouts = @"
SELECT
    TransactionGridLayouts.GridLayoutID as 'GridLayoutID',
    TransactionGridLayouts.Name as 'Name',
    TransactionGridLayouts.SGridLayoutID as 'SGridLayoutID',
    TransactionGridLayoutsStandard.SName as 'SName'
FROM 
    TransactionGridLayouts LEFT OUTER JOIN
    TransactionGridLayoutsStandard ON TransactionGridLayouts.SGridLayoutID = TransactionGridLayoutsStandard.SGridLayoutID
WHERE 
    TransactionGridLayouts.ReconGroupID = @ReconGroupID";

		/// <summary>
		/// SName is aliased to Name, so LoadGlobalGridLayoutList reads the same column name that
		/// the per-group rows use for their own names.
		/// </summary>
		private static string SELECT_GlobalGridLayouts = @"
SELECT
    TransactionGridLayoutsStandard.SGridLayoutID as 'SGridLayoutID',
    TransactionGridLayoutsStandard.SName as 'Name'
FROM 
    dbo.TransactionGridLayoutsStandard
";

		/// <summary>
		/// Returns the group row's own columns and the joined global columns in one row, so
		/// LoadGridLayoutXML can pick one set without a second query.
		/// </summary>
		private const string SELECT_XML = @"
SELECT
    TransactionGridLayouts.SGridLayoutID as 'SGridLayoutID',
    TransactionGridLayouts.Name as 'Name',
    TransactionGridLayouts.Split as 'Split',
    TransactionGridLayouts.XML as 'XML',
    TransactionGridLayouts.SplitXML as 'SplitXML',
    TransactionGridLayoutsStandard.SName as 'SName',
    TransactionGridLayoutsStandard.SSplit as 'SSplit',
    TransactionGridLayoutsStandard.SXML as 'SXML',
    TransactionGridLayoutsStandard.SSplitXML as 'SSplitXML'
FROM
    TransactionGridLayouts LEFT OUTER JOIN
    TransactionGridLayoutsStandard ON TransactionGridLayouts.SGridLayoutID = TransactionGridLayoutsStandard.SGridLayoutID
WHERE
    TransactionGridLayouts.GridLayoutID = @GridLayoutID";

		/// <summary>
		/// Reads a global layout directly from the standard table, with no recon group involved.
		/// </summary>
		private const string SELECT_GLOBAL_XML = @"
SELECT
    TransactionGridLayoutsStandard.SName as 'SName',
    TransactionGridLayoutsStandard.SSplit as 'SSplit',
    TransactionGridLayoutsStandard.SXML as 'SXML',
    TransactionGridLayoutsStandard.SSplitXML as 'SSplitXML'
FROM
    TransactionGridLayoutsStandard
WHERE
    TransactionGridLayoutsStandard.SGridLayoutID = @SGridLayoutID";

		/// <summary>
		/// Matches a name against the group's own layout names and against the names of global
		/// layouts that this group references; global layouts not attached to the group are not
		/// searched.
		/// </summary>
		private static string SELECT_FindByName = @"
SELECT
    TransactionGridLayouts.GridLayoutID as 'GridLayoutID',
    TransactionGridLayouts.SGridLayoutID as 'SGridLayoutID'
FROM 
    TransactionGridLayouts LEFT OUTER JOIN
    TransactionGridLayoutsStandard ON TransactionGridLayouts.SGridLayoutID = TransactionGridLayoutsStandard.SGridLayoutID
WHERE 
    TransactionGridLayouts.ReconGroupID = @ReconGroupID AND
    (TransactionGridLayouts.Name = @Name OR
    TransactionGridLayoutsStandard.SName = @Name)
";

		/// <summary>
		/// Checks wheter a global layout is in a ReconGroup
		/// </summary>
		private static string SELECT_GlobalInReconGroup = @"
SELECT
    TransactionGridLayouts.GridLayoutID as 'GridLayoutID',
    TransactionGridLayouts.SGridLayoutID as 'SGridLayoutID'
FROM 
    TransactionGridLayouts
WHERE 
    TransactionGridLayouts.ReconGroupID = @ReconGroupID AND
    TransactionGridLayouts.SGridLayoutID = @SGridLayoutID
";

		/// <summary>
		/// <see cref="DeleteLayout"/>
		/// </summary>
		private static string DELETE_Layout = @"
DELETE FROM TransactionGridLayouts
WHERE
    TransactionGridLayouts.GridLayoutID = @GridLayoutID
";

		/// <summary>
		/// <see cref="DeleteGlobalLayout"/>
		/// </summary>
		private static string DELETE_GlobalLayout = @"
DELETE FROM TransactionGridLayoutsStandard
WHERE
    TransactionGridLayoutsStandard.SGridLayoutID = @SGridLayoutID
";

		/// <summary>
		/// <see cref="StoreUserLayout"/>
		/// </summary>
		private static readonly string SELECT_UserLayout = @"
SELECT Layout
FROM UserLayout
WHERE
    UserID = @UserID
";

		/// <summary>
		/// <see cref="StoreUserLayout"/>
		/// </summary>
		private static readonly string INSERT_UserLayout = @"
INSERT INTO UserLayout (UserID, Layout)
VALUES(@UserID, @Layout)
";

		/// <summary>
		/// <see cref="StoreUserLayout"/>
		/// </summary>
		private static readonly string UPDATE_UserLayout = @"
UPDATE UserLayout
SET Layout = @Layout
WHERE
    UserID = @UserID
";

		/// <summary>
		/// Converts the int coded splitinfo to the info in a transactionGridLayout
		/// </summary>
		private CTransactionGridLayout DecodeSplitInfo(CTransactionGridLayout layout, int SplitInfo)
		{
			// Only the two low bits hold the split mode, and bit 7 (value 128) holds the
			// synchronised flag; all other bits are dropped. Example: 130 gives split 130 & 3 = 2
			// and synced true, while a stored 4 would come back as split 0, so split values must
			// stay within 0 to 3 to survive a round trip.
			E_SPLIT split = (E_SPLIT)(SplitInfo & 3);
			bool synced = (SplitInfo & 128) == 128;
			// The passed layout is changed in place and also returned; the callers in this class
			// assign the result back.
			layout.Split = split;
			layout.SplitSyncronized = synced;
			return layout;
		}

		/// <summary>
		/// Converts the the info in a transactionGridLayout to the info that will be stored in the db
		/// </summary>
		private int EncodeSplitInfo(CTransactionGridLayout layout)
		{
			// Inverse of DecodeSplitInfo: the enum value goes into the low bits, and 128 is ORed
			// in when the split is synchronised. Example: split 1 with synchronisation gives 1 |
			// 128 = 129.
			int tiny = (int)layout.Split;
			int hugo = layout.SplitSyncronized ? 128 : 0;
			int ret = tiny | hugo;
			return ret;
		}

		/// <summary>
		/// Updates a grid layout
		/// </summary>
		/// <param name="layout">layout to update</param>
		public void UpdateGlobalTrasactionGridLayout(CTransactionGridLayout layout)
		{
			DataTable tb = new DataTable();
			try
			{
				// The login check comes before any database work; an exception thrown by it is
				// caught below and wrapped like a database error.
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					UPDATE_TransactionGridLayoutStandard,
					myConnection);
				// CommandTimeout is in seconds, so each statement in this class may run for up to
				// one hour.
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@SName",
					layout.Name);
				mySelectQuery.Parameters.AddWithValue(
					"@SSplit",
					this.EncodeSplitInfo(layout));
				mySelectQuery.Parameters.AddWithValue(
					"@SXML",
					layout.XML);
				// Keyed by GlobalID, not ID, so the layout must carry the standard table's key;
				// LoadGlobalGridLayoutXML and the global branch of LoadGridLayoutXML both set it.
				mySelectQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					layout.GlobalID);
				// SqlClient treats a parameter whose value is a null reference as not supplied and
				// the statement fails, so a missing SplitXML is sent as DBNull to store SQL NULL.
				if (layout.SplitXML == null)
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SSplitXML",
						DBNull.Value);
				}
				else
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SSplitXML",
						layout.SplitXML);
				}

				myConnection.Open();
				// A GlobalID that matches no row updates nothing and raises no error.
				mySelectQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (System.Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Updates a grid layout
		/// </summary>
		/// <param name="layout">layout to update</param>
		public void UpdateTrasactionGridLayout(CTransactionGridLayout layout)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					UPDATE_TransactionGridLayouts,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@Name",
					layout.Name);
				mySelectQuery.Parameters.AddWithValue(
					"@Split",
					this.EncodeSplitInfo(layout));
				mySelectQuery.Parameters.AddWithValue(
					"@XML",
					layout.XML);
				// Keyed by the per-group ID. If this row references a global layout, the values
				// written here are not what LoadGridLayoutXML returns, because that method then
				// reads the global columns instead.
				mySelectQuery.Parameters.AddWithValue(
					"@GridLayoutID",
					layout.ID);
				if (layout.SplitXML == null)
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SplitXML",
						DBNull.Value);
				}
				else
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SplitXML",
						layout.SplitXML);
				}

				myConnection.Open();
				mySelectQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (System.Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Inserts a global transaction grid layout
		/// </summary>
		/// <param name="layout">layout to insert</param>
		/// <returns>ID of the inserted global layout</returns>
		public int InsertGlobalTransaciontGridLayout(CTransactionGridLayout layout)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					INSERT_TransactionGridLayoutsStandard,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@SName",
					layout.Name);
				mySelectQuery.Parameters.AddWithValue(
					"@SSplit",
					this.EncodeSplitInfo(layout));
				mySelectQuery.Parameters.AddWithValue(
					"@SXML",
					layout.XML);
				if (layout.SplitXML == null)
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SSplitXML",
						DBNull.Value);
				}
				else
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SSplitXML",
						layout.SplitXML);
				}

				myConnection.Open();
				// The insert batch ends in a SELECT, so a data adapter is used instead of
				// ExecuteNonQuery in order to capture the returned identity.
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();

				// SCOPE_IDENTITY() comes back as a decimal, hence Convert.ToInt32; row 0 is the
				// single row that the trailing SELECT produces.
				return Convert.ToInt32(tb.Rows[0]["SGridLayoutID"]);
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Stores a TransansactionGridLayout into a reconGroup
		/// </summary>
		/// <param name="reconGroupId">ID of the recon group</param>
		/// <param name="layout">The transactionGridLayout to store</param>
		/// <returns>ID of the layout</returns>
		public int InsertTransacionGridLayout(
			int reconGroupId,
			CTransactionGridLayout layout)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					INSERT_TransactionGridLayouts,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupId);
				// NULL here marks the row as the group's own layout, so loads use its own Name,
				// Split, XML and SplitXML columns.
				mySelectQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					DBNull.Value);
				mySelectQuery.Parameters.AddWithValue(
					"@Name",
					layout.Name);
				mySelectQuery.Parameters.AddWithValue(
					"@Split",
					this.EncodeSplitInfo(layout));
				mySelectQuery.Parameters.AddWithValue(
					"@XML",
					layout.XML);
				if (layout.SplitXML == null)
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SplitXML",
						DBNull.Value);
				}
				else
				{
					mySelectQuery.Parameters.AddWithValue(
						"@SplitXML",
						layout.SplitXML);
				}
				myConnection.Open();
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);

				DataTable tb = new DataTable();
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();

				// The returned GridLayoutID is the per-group key that LoadGridLayoutXML,
				// DeleteLayout, and RenameLayout with isGlobal false all expect.
				return Convert.ToInt32(tb.Rows[0]["GridLayoutID"]);
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Adds a global layout to a recongroup
		/// </summary>
		/// <param name="reconGroupId">id of the recon group</param>
		/// <param name="sGridLayoutID">id of the layout</param>
		/// <returns>ID of the layout in the recon group</returns>
		public int AddGlobalLayoutToRecongroup(
			int reconGroupId,
			int sGridLayoutID)
		{
			try
			{
				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					INSERT_TransactionGridLayouts,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupId);
				mySelectQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					sGridLayoutID);
				// All own columns are NULL because the row only points at the global layout; the
				// load and list methods take the name, split and XML from the standard table
				// whenever SGridLayoutID is set.
				mySelectQuery.Parameters.AddWithValue(
					"@Name",
					DBNull.Value);
				mySelectQuery.Parameters.AddWithValue(
					"@Split",
					DBNull.Value);
				mySelectQuery.Parameters.AddWithValue(
					"@XML",
					DBNull.Value);
				mySelectQuery.Parameters.AddWithValue(
					"@SplitXML",
					DBNull.Value);

				myConnection.Open();
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);

				DataTable tb = new DataTable();
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();

				// Nothing here checks for an existing reference, so each call inserts a new row;
				// IsGlobalLayoutInReconGroup returns the key of one that already exists.
				return Convert.ToInt32(tb.Rows[0]["GridLayoutID"]);
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Loads a gridlayout from the database
		/// </summary>
		/// <param name="gridLayoutID">ID of the layout</param>
		public CTransactionGridLayout LoadGridLayoutXML(int gridLayoutID)
		{
            // The defaults cover the fields that no database column supplies. ID stays the
            // requested per-group key even when the content comes from a global layout.
            CTransactionGridLayout layout = new CTransactionGridLayout
            {
                ID = gridLayoutID,
                XML = "",
                Split = E_SPLIT.None,
                SplitXML = "",
                IsGlobal = false,
                GlobalID = 0
            };

            DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_XML,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@GridLayoutID",
					gridLayoutID);

				myConnection.Open();
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();

				// If no row matches gridLayoutID, Rows[0] throws and the caller gets a
				// StorageException. A set SGridLayoutID marks the row as a reference, so the
				// global columns are used, and the row's own columns, which are NULL for
				// references, are ignored.
				if (tb.Rows[0]["SGridLayoutID"] != DBNull.Value)
				{
					layout = this.DecodeSplitInfo(
						layout,
						Convert.ToInt32(tb.Rows[0]["SSplit"]));
					layout.Name = Convert.ToString(tb.Rows[0]["SName"]);
					layout.XML = Convert.ToString(tb.Rows[0]["SXML"]);
					// Convert.ToString turns a NULL column into an empty string, so a missing
					// split XML loads as an empty string rather than null.
					layout.SplitXML = Convert.ToString(tb.Rows[0]["SSplitXML"]);
					layout.IsGlobal = true;
					layout.GlobalID = Convert.ToInt32(tb.Rows[0]["SGridLayoutID"]);
				}
				else
				{
					layout = this.DecodeSplitInfo(
						layout,
						Convert.ToInt32(tb.Rows[0]["Split"]));
					// For a group's own layout the own columns are used, and IsGlobal and GlobalID
					// keep the defaults set above, false and 0.
					layout.Name = Convert.ToString(tb.Rows[0]["Name"]);
					layout.XML = Convert.ToString(tb.Rows[0]["XML"]);
					layout.SplitXML = Convert.ToString(tb.Rows[0]["SplitXML"]);
				}
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}
			// Reached only after a successful read; every failure path throws instead.
			return layout;
		}

		/// <summary>
		/// Loads a gridlayout from the database
		/// </summary>
		/// <param name="sGridLayoutID">ID of the layout</param>
		public CTransactionGridLayout LoadGlobalGridLayoutXML(int sGridLayoutID)
		{
            // ID and GlobalID both hold the standard table's key, and IsGlobal is true from the
            // start, because only the standard table is read.
            CTransactionGridLayout layout = new CTransactionGridLayout
            {
                ID = sGridLayoutID,
                XML = "",
                Split = E_SPLIT.None,
                SplitXML = "",
                IsGlobal = true,
                GlobalID = sGridLayoutID
            };

            DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_GLOBAL_XML,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					sGridLayoutID);

				myConnection.Open();
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();

				// An unknown sGridLayoutID leaves the table empty, so Rows[0] throws and the
				// caller sees a StorageException.
				layout = this.DecodeSplitInfo(
					layout,
					Convert.ToInt32(tb.Rows[0]["SSplit"]));
				layout.Name = Convert.ToString(tb.Rows[0]["SName"]);
				layout.XML = Convert.ToString(tb.Rows[0]["SXML"]);
				layout.SplitXML = Convert.ToString(tb.Rows[0]["SSplitXML"]);
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}
			return layout;
		}

		/// <summary>
		/// Loads the list of Transaction Grid Layouts
		/// </summary>
		/// <param name="reconGroupId">the ID of the ReconGroup</param>
		public List<CTransactionGridLayoutInfo> LoadGridLayoutsList(
			int reconGroupId)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_GridLayouts,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				myConnection.Open();
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupId);
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}

			// Rows are mapped after the try block, so a conversion error here is not wrapped in
			// StorageException.
			List<CTransactionGridLayoutInfo> ret = new List<CTransactionGridLayoutInfo>();
			foreach (DataRow row in tb.Rows)
			{
				CTransactionGridLayoutInfo info = new CTransactionGridLayoutInfo();
				// ID is always the per-group GridLayoutID, also for global references. Example:
				// reference row 17 pointing at global layout 4 yields ID 17, GlobalID 4 and the
				// name from SName, while an own layout gets GlobalID 0.
				info.ID = Convert.ToInt32(row["GridLayoutID"]);
				if (row["SGridLayoutID"] != DBNull.Value)
				{
					info.Name = Convert.ToString(row["SName"]);
					info.IsGlobal = true;
					info.GlobalID = Convert.ToInt32(row["SGridLayoutID"]);
				}
				else
				{
					info.Name = Convert.ToString(row["Name"]);
					info.IsGlobal = false;
					info.GlobalID = 0;
				}
				ret.Add(info);
			}
			return ret;
		}

		/// <summary>
		/// Loads the list of Transaction Grid Layouts
		/// </summary>
		public List<CTransactionGridLayoutInfo> LoadGlobalGridLayoutList()
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_GlobalGridLayouts,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				// The query takes no parameters, so every global layout is listed, whatever recon
				// groups it is attached to.
				myConnection.Open();
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}

			// Global list items use the standard key for both ID and GlobalID, unlike group lists,
			// where ID is the group row key.
			List<CTransactionGridLayoutInfo> ret = new List<CTransactionGridLayoutInfo>();
			foreach (DataRow row in tb.Rows)
			{
				CTransactionGridLayoutInfo info = new CTransactionGridLayoutInfo();
				info.ID = Convert.ToInt32(row["SGridLayoutID"]);
				info.Name = Convert.ToString(row["Name"]);
				info.IsGlobal = true;
				info.GlobalID = Convert.ToInt32(row["SGridLayoutID"]);
				ret.Add(info);
			}
			return ret;
		}

		/// <summary>
		/// Checks whether an name already exists in a recongroup
		/// </summary>
		/// <param name="reconGroupId"> ID of that RecongGroup</param>
		/// <param name="name"> name to check</param>
		/// <returns>true if the name exists</returns>
		public bool DoesNameExist(
			int reconGroupId,
			string name)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_FindByName,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				myConnection.Open();
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupId);
				mySelectQuery.Parameters.AddWithValue(
					"@Name",
					name);
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}
			// True as soon as any row matches, including a match on a referenced global layout's
			// name; whether case matters depends on the database collation.
			return tb.Rows.Count > 0;
		}

		/// <summary>
		/// Checks whether a global Layout is in a Recongroup
		/// </summary>
		/// <param name="reconGroupId">ID of the recon group</param>
		/// <param name="sGridLayoutId">ID of the global layout</param>
		/// <returns>ID of the recon layout or 0 if not found</returns>
		public int IsGlobalLayoutInReconGroup(
			int reconGroupId,
			int sGridLayoutId)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_GlobalInReconGroup,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				myConnection.Open();
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupId);
				mySelectQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					sGridLayoutId);
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't load GridLayouts",
					e);
			}
			// 0 means no reference row exists. The query has no ORDER BY, so when the global
			// layout was attached several times, any one of those keys may be returned.
			if (tb.Rows.Count > 0)
			{
				return Convert.ToInt32(tb.Rows[0]["GridLayoutID"]);
			}
			return 0;
		}

		/// <summary>
		/// Deletes a layout
		/// </summary>
		/// <param name="gridLayoutId">ID of the layout</param>
		public void DeleteLayout(int gridLayoutId)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand myDeleteQuery = new SqlCommand(
					DELETE_Layout,
					myConnection);
				myDeleteQuery.CommandTimeout = 3600;
				myDeleteQuery.Parameters.AddWithValue(
					"@GridLayoutID",
					gridLayoutId);
				myConnection.Open();
				// Only the per-group row is removed; a global layout it referenced stays in the
				// standard table.
				myDeleteQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Deletes a global layout
		/// </summary>
		/// <param name="sGridLayoutId">ID of the layout</param>
		public void DeleteGlobalLayout(int sGridLayoutId)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand myDeleteQuery = new SqlCommand(
					DELETE_GlobalLayout,
					myConnection);
				myDeleteQuery.CommandTimeout = 3600;
				myDeleteQuery.Parameters.AddWithValue(
					"@SGridLayoutID",
					sGridLayoutId);
				myConnection.Open();
				// This statement removes only the standard row and does not touch
				// TransactionGridLayouts rows that reference it.
				myDeleteQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}
		
		/// <summary>
		/// Renames a layout
		/// </summary>
		/// <param name="gridLayoutId">ID of the layout</param>
		/// <param name="newName">new name of the layout</param>
		/// <param name="isGlobal"> flag if it's a global Layout</param>
		public void RenameLayout(int gridLayoutId, string newName, bool isGlobal)
		{
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				// isGlobal picks the table, and gridLayoutId must be the matching key:
				// SGridLayoutID for a global layout, GridLayoutID for a group's own layout.
				// Renaming a group row that references a global layout changes only its Name
				// column, which loads ignore while SGridLayoutID is set.
				SqlCommand myUpdateQuery = new SqlCommand(
					isGlobal ? CTransactionGridLayoutStore.RENAME_GlobalLayout : CTransactionGridLayoutStore.RENAME_Layout,
					myConnection);
				myUpdateQuery.CommandTimeout = 3600;
				myUpdateQuery.Parameters.AddWithValue(
					"@Name",
					newName);
				myUpdateQuery.Parameters.AddWithValue(
					"@LayoutID",
					gridLayoutId);
				myConnection.Open();
				myUpdateQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Records which layout a user has selected in a recon group; passing null clears the
		/// choice. It first runs an UPDATE and reads the count of changed rows, and inserts a new
		/// row only when that count is 0. The two statements run on separate connections with no
		/// shared transaction.
		/// </summary>
		public void StoreReconGroupGridLayout(
			int userID,
			int reconGroupID,
			int? gridLayoutID)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand myUpdateQuery = new SqlCommand(
					UPDATE_ReconGroupGridLayout,
					myConnection);
				myUpdateQuery.CommandTimeout = 3600;
				myUpdateQuery.Parameters.AddWithValue(
					"@UserID",
					userID);
				myUpdateQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupID);
				// A null gridLayoutID is stored as SQL NULL, because AddWithValue with a null
				// reference would leave the parameter unsupplied.
				if (!gridLayoutID.HasValue)
				{
					myUpdateQuery.Parameters.AddWithValue(
						"@GridLayoutID",
						DBNull.Value);
				}
				else
				{
					myUpdateQuery.Parameters.AddWithValue(
						"@GridLayoutID",
						gridLayoutID);
				}
				// The connection is never opened explicitly here; SqlDataAdapter.Fill opens a
				// closed connection itself and closes it again afterwards.
				SqlDataAdapter myAdap = new SqlDataAdapter(myUpdateQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}

			// Count comes from SELECT @@ROWCOUNT in the batch. Example: the first call for a user
			// and group updates 0 rows, so the INSERT runs; later calls update 1 row and stop
			// here.
			if (Convert.ToInt32(tb.Rows[0]["Count"]) == 0)
			{
				try
				{
					CLoginHandler.CheckUserLogInDate();

					SqlConnection myConnection = new SqlConnection(
						AppSetting.strConnectionString);
					SqlCommand myUpdateQuery = new SqlCommand(
						INSERT_ReconGroupGridLayout,
						myConnection);
					myUpdateQuery.CommandTimeout = 3600;
					myUpdateQuery.Parameters.AddWithValue(
						"@UserID",
						userID);
					myUpdateQuery.Parameters.AddWithValue(
						"@ReconGroupID",
						reconGroupID);
					if (!gridLayoutID.HasValue)
					{
						myUpdateQuery.Parameters.AddWithValue(
							"@GridLayoutID",
							DBNull.Value);
					}
					else
					{
						myUpdateQuery.Parameters.AddWithValue(
							"@GridLayoutID",
							gridLayoutID);
					}
					SqlDataAdapter myAdap = new SqlDataAdapter(myUpdateQuery);
					// The INSERT returns no result set, and tb is not read again after this Fill.
					myAdap.Fill(tb);
					myConnection.Close();
					myAdap.Dispose();
				}
				catch (Exception e)
				{
					// Pass through all exceptions
					throw new StorageException(
						"Error Can't save GridLayouts",
						e);
				}
			}
		}

		/// <summary>
		/// Loads the current TransactionGrid of a user and ReconGroup 
		/// </summary>
		/// <param name="userID">ID of the User</param>
		/// <param name="reconGroupID">ID of the recongroup</param>
		/// <returns>The grid id or null</returns>
		public int? LoadReconGroupGridLayout(int userID, int reconGroupID)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_ReconGroupGridLayout,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@UserID",
					userID);
				mySelectQuery.Parameters.AddWithValue(
					"@ReconGroupID",
					reconGroupID);
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
				// No row and a stored NULL both map to null, so callers cannot tell a cleared
				// choice from one that was never stored.
				if (tb.Rows.Count > 0 && tb.Rows[0]["GridLayoutID"] != DBNull.Value)
				{
					return Convert.ToInt32(tb.Rows[0]["GridLayoutID"]);
				}
				return null;
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't save GridLayouts",
					e);
			}
		}

		/// <summary>
		/// Stores a user layout
		/// </summary>
		/// <param name="userID">ID of the User</param>
		/// <param name="xml">XmlLayout</param>
		public void StoreUserLayout(int userID, string xml)
		{
			// Uses the same update-or-insert pattern as StoreReconGroupGridLayout, but decides
			// with a SELECT before writing instead of reading @@ROWCOUNT after an UPDATE.
			bool exists = false;
			// check if it's already in the db
			try
			{
				DataTable tb = new DataTable();

				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_UserLayout,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@UserID",
					userID);

				// Fill opens and closes the connection itself, since it is not opened here.
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
				if (tb.Rows.Count == 0)
				{
					exists = false;
				}
				else
				{
					exists = true;
				}
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't Load User Layouts",
					e);
			}

			// This write step does not repeat CheckUserLogInDate; the check already ran during the
			// lookup above.
			try
			{
				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				string qry = null;
				// The same two parameters serve both statements, so only the SQL text differs
				// between the update and the insert.
				if (exists)
				{
					qry = UPDATE_UserLayout;
				}
				else
				{
					qry = INSERT_UserLayout;
				}
				SqlCommand myUpdateQuery = new SqlCommand(
					qry,
					myConnection);
				myUpdateQuery.CommandTimeout = 3600;
				myUpdateQuery.Parameters.AddWithValue(
					"@UserID",
					userID);
				myUpdateQuery.Parameters.AddWithValue(
					"@Layout",
					xml);

				myConnection.Open();
				myUpdateQuery.ExecuteNonQuery();
				myConnection.Close();
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't Save User Layouts",
					e);
			}
		}

		/// <summary>
		/// Loads the current users GridLayout
		/// </summary>
		/// <param name="userID">ID of the User</param>
		/// <returns>The layout or empty string</returns>
		public string LoadUserLayout(int userID)
		{
			DataTable tb = new DataTable();
			try
			{
				CLoginHandler.CheckUserLogInDate();

				SqlConnection myConnection = new SqlConnection(
					AppSetting.strConnectionString);
				SqlCommand mySelectQuery = new SqlCommand(
					SELECT_UserLayout,
					myConnection);
				mySelectQuery.CommandTimeout = 3600;
				mySelectQuery.Parameters.AddWithValue(
					"@UserID",
					userID);
				SqlDataAdapter myAdap = new SqlDataAdapter(mySelectQuery);
				myAdap.Fill(tb);
				myConnection.Close();
				myAdap.Dispose();
				// A missing row and a NULL Layout both yield an empty string, so the result is
				// never null.
				if (tb.Rows.Count == 0 || tb.Rows[0]["Layout"] == DBNull.Value)
				{
					return String.Empty;
				}
				return Convert.ToString(tb.Rows[0]["Layout"]);
			}
			catch (Exception e)
			{
				// Pass through all exceptions
				throw new StorageException(
					"Error Can't Load User Layouts",
					e);
			}
		}
	}
}
