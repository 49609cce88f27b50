/*
 * Reads and writes rights groups and their user memberships in the SQL Server tables RightsGroups,
 * UsersRightsGroups and Users, mapping rows into the nested types of CManageRightsGroups. Each
 * method opens its own SqlConnection from AppSetting.strConnectionString, runs one command and
 * closes the connection, so no state is kept between calls and they can be called in any order.
 * The methods that change data first call CLoginHandler.CheckUserLogInDate inside their try block;
 * the three read methods do not. Every exception is rethrown as a plain Exception whose message is
 * prefixed with the class and method name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

using EvvaFen.BusinessLogic.ManageRightsGroups;
using EvvaFen.BusinessLogic.Login;




namespace EvvaFen.Storage.ManageRightsGroups
{
  //=========================================================================
  class CManageRightsGroupsStore
  {
    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup> GetRightsGroups()
    {
      // Created before the try block, so a table with no rows gives an empty list rather than
      // null.
      List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup> list = new List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Sorted by name in SQL, so callers get the groups alphabetically without sorting them
        // again.
        cmd.CommandText = "SELECT \r\n"
                        + "  RightsGroups.RightsGroupID AS 'RightsGroupID',\r\n"
                        + "  RightsGroups.RightsGroupName AS 'RightsGroupName',\r\n"
                        + "  RightsGroups.RightsGroupConditions AS 'RightsGroupConditions'\r\n"
                        + "FROM dbo.RightsGroups\r\n"
                        + "ORDER BY RightsGroups.RightsGroupName ASC";

        // The connection is opened only after the command is fully built, just before it is
        // executed.
        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        // Each row becomes one RightsGroup; a NULL name or conditions value becomes an empty
        // string, because DBNull.ToString returns String.Empty.
        while (reader.Read())
        {
          list.Add(new EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup()
          {
            RightsGroupID = Convert.ToInt32(reader["RightsGroupID"]),
            RightsGroupName = reader["RightsGroupName"].ToString(),
            RightsGroupConditions = reader["RightsGroupConditions"].ToString()
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:GetRightsGroups: " + ex.Message);
      }

      return list;
    }

    //***********************************************************************
    public int AddRightsGroup(EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup rightsGroup)
    {
      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        // The login check runs inside the try block, so any exception it throws is wrapped with
        // this method's prefix.
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        // OUTPUT inserted.RightsGroupID returns the new identity value as a one-row result set,
        // which is why this insert is run with ExecuteReader instead of ExecuteNonQuery.
        SqlCommand cmd = new SqlCommand("INSERT INTO dbo.RightsGroups (RightsGroupName, RightsGroupConditions) OUTPUT inserted.RightsGroupID VALUES(@RightsGroupName, @RightsGroupConditions)", thisConnection);

        // The name is trimmed before it is stored, but the conditions text is stored as given; a
        // null name throws NullReferenceException here, which the catch wraps.
        cmd.Parameters.AddWithValue("@RightsGroupName", rightsGroup.RightsGroupName.Trim());
        cmd.Parameters.AddWithValue("@RightsGroupConditions", rightsGroup.RightsGroupConditions);
        thisConnection.Open();
        // Stays -1 if the insert returns no row, so -1 is the "no ID" result.
        int MaxID = -1;
        SqlDataReader reader = cmd.ExecuteReader();
        // Only the first row is read, because a single-row insert outputs exactly one ID.
        while (reader.Read())
        {
          MaxID = Convert.ToInt32(reader["RightsGroupID"]);
          break;
        }
        reader.Close();
        thisConnection.Close();


        return MaxID;
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:AddRightsGroup: " + ex.Message);
      }
    }

    //***********************************************************************
    public void UpdateRightsGroup(EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroup rightsGroup)
    {
      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        // Matches by RightsGroupID; an ID with no row updates nothing and raises no error.
        SqlCommand cmd = new SqlCommand("UPDATE dbo.RightsGroups set RightsGroupName = @RightsGroupName, RightsGroupConditions = @RightsGroupConditions where RightsGroupID = @RightsGroupID", thisConnection);

        // The name is trimmed the same way as in AddRightsGroup, so stored names compare alike.
        cmd.Parameters.AddWithValue("@RightsGroupName", rightsGroup.RightsGroupName.Trim());
        cmd.Parameters.AddWithValue("@RightsGroupConditions", rightsGroup.RightsGroupConditions);
        cmd.Parameters.AddWithValue("@RightsGroupID", rightsGroup.RightsGroupID);
        thisConnection.Open();
        // The affected-row count is discarded, so callers cannot tell whether a row changed.
        cmd.ExecuteNonQuery();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:UpdateRightsGroup: " + ex.Message);
      }
    }

    //***********************************************************************
    public void DeleteRightsGroup(int rightsGroupID)
    {
      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        // Deletes only the group row in RightsGroups; an unknown ID deletes nothing without error.
        SqlCommand cmd = new SqlCommand("DELETE FROM dbo.RightsGroups where RightsGroupID = @RightsGroupID", thisConnection);

        cmd.Parameters.AddWithValue("@RightsGroupID", rightsGroupID);
        thisConnection.Open();
        cmd.ExecuteNonQuery();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:DeleteRightsGroup: " + ex.Message);
      }
    }

    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroupMember> GetRightsGroupsMembers(int rightsGroupID)
    {
      // An empty list is returned when the group has no members or does not exist.
      List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroupMember> list = new List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroupMember>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Inner joins keep only users who have a UsersRightsGroups row for this group; there is no
        // ORDER BY, so the database decides the row order.
        cmd.CommandText = "SELECT \r\n"
                        + "  RightsGroups.RightsGroupID AS 'RightsGroupID',\r\n"
                        + "  Users.UserID AS 'UserID',\r\n"
                        + "  Users.FirstName AS 'FirstName',\r\n"
                        + "  Users.LastName AS 'LastName',\r\n"
                        + "  Users.UserName AS 'UserName'\r\n"
                        + "FROM dbo.UsersRightsGroups INNER JOIN \r\n"
                        + "  dbo.Users ON UsersRightsGroups.UserID = Users.UserID INNER JOIN \r\n"
                        + "  dbo.RightsGroups ON UsersRightsGroups.RightsGroupID = RightsGroups.RightsGroupID\r\n"
                        + "WHERE\r\n"
                        + "  RightsGroups.RightsGroupID = @RightsGroupID";

        cmd.Parameters.AddWithValue("@RightsGroupID", rightsGroupID);
        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          string name = "";
          // Builds the display name: UserName "u42", FirstName "Ann", LastName "" gives "u42
          // (Ann)", because the inner Trim drops the trailing space. A blank FirstName gives just
          // "u42", even when LastName is set.
          if (reader["FirstName"].ToString().Trim() != "")
            name = reader["UserName"].ToString().Trim() + " (" + (reader["FirstName"].ToString().Trim() + " " + reader["LastName"].ToString().Trim()).Trim() + ")";
          else
            name = reader["UserName"].ToString().Trim();

          list.Add(new EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.RightsGroupMember()
          {
            UserID = Convert.ToInt32(reader["UserID"]),
            Name = name
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:GetRightsGroupsMembers: " + ex.Message);
      }

      return list;
    }


    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.User> GetAllUsers()
    {
      List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.User> list = new List<EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.User>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Lists only activated users whose profile name is not 'sysadmin', 'admin' or
        // 'entityadmin'; profiles with other names pass through, and the rows are unordered.
        cmd.CommandText = "SELECT \r\n"
                        + "  Users.UserID AS 'UserID',\r\n"
                        + "  Users.FirstName AS 'FirstName',\r\n"
                        + "  Users.LastName AS 'LastName',\r\n"
                        + "  Users.UserName AS 'UserName',\r\n"
                        + "  UserProfiles.UserProfilePermission AS 'UserProfilePermission'\r\n"
                        + "FROM dbo.Users INNER JOIN \r\n"
                        + "  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID\r\n"
                        + "WHERE\r\n"
                        + "  Users.Activated = 1 AND \r\n"
                        + "  (UserProfiles.UserProfileName != 'sysadmin' AND UserProfiles.UserProfileName != 'admin' AND UserProfiles.UserProfileName != 'entityadmin')";

        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          string name = "";
          // Uses the same display-name rule as GetRightsGroupsMembers, so both lists show users
          // alike.
          if (reader["FirstName"].ToString().Trim() != "")
            name = reader["UserName"].ToString().Trim() + " (" + (reader["FirstName"].ToString().Trim() + " " + reader["LastName"].ToString().Trim()).Trim() + ")";
          else
            name = reader["UserName"].ToString().Trim();

          // UserProfilePermission is passed on as the raw column text, not parsed here.
          list.Add(new EvvaFen.BusinessLogic.ManageRightsGroups.CManageRightsGroups.User()
          {
            UserID = Convert.ToInt32(reader["UserID"]),
            Name = name,
            UserProfilePermission = reader["UserProfilePermission"].ToString()
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:GeAllUsers: " + ex.Message);
      }

      return list;
    }

    //***********************************************************************
    public void DeleteOrAddMembers(int rightsGroupID, List<int> removeUsers, List<int> addUsers)
    {
      // When there is nothing to change, this returns before the login check and without opening a
      // connection. The non-short-circuit & evaluates both counts, and it runs outside the try
      // block, so a null list throws an unwrapped NullReferenceException.
      if (removeUsers.Count == 0 & addUsers.Count == 0)
        return;

      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);

        // Builds a single SQL batch with one DELETE per removed user, followed by one INSERT per
        // added user. One counter numbers the @UserID placeholders: removeUsers [5, 7] and
        // addUsers [9] give @UserID0 and @UserID1 in the deletes and @UserID2 in the insert.
        String SQLStr = "";
        int userIndex = 0;
        foreach (int userID in removeUsers)
          SQLStr = SQLStr + "DELETE FROM dbo.UsersRightsGroups where RightsGroupID = @RightsGroupID AND UserID = @UserID" + (userIndex++).ToString() + "\r\n";

        foreach (int userID in addUsers)
          SQLStr = SQLStr + "INSERT INTO dbo.UsersRightsGroups (RightsGroupID, UserID) VALUES(@RightsGroupID, @UserID" + (userIndex++).ToString() + ")\r\n";

        SqlCommand cmd = new SqlCommand(SQLStr, thisConnection);
        // @RightsGroupID is declared once and shared by every statement in the batch.
        cmd.Parameters.AddWithValue("@RightsGroupID", rightsGroupID);
        // The second pass must walk removeUsers and then addUsers in the same order, with a
        // counter that again starts at 0, so each value lands on the placeholder that the first
        // pass named for it.
        int paramIndex = 0;
        foreach (int userID in removeUsers)
          cmd.Parameters.AddWithValue("@UserID" + (paramIndex++).ToString(), userID);
        foreach (int userID in addUsers)
          cmd.Parameters.AddWithValue("@UserID" + (paramIndex++).ToString(), userID);
        thisConnection.Open();
        // The whole batch goes to the server in one round trip with a single ExecuteNonQuery.
        cmd.ExecuteNonQuery();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageRightsGroupsStore:DeleteOrAddMembers: " + ex.Message);
      }
    }
  }
}
