/*
 * Reads and writes user accounts, user profiles, languages and user-to-rights-group links in SQL
 * Server, mapping rows into the nested types of CManageUsers. Like the rights-group store, each
 * method opens and closes its own connection, so no state is shared between calls. Passwords go
 * through CEncrypt.Encrypt with AppSetting.strPassWordKey on every write and through
 * CEncrypt.Decrypt on read, so User.Password holds the decrypted form in both directions.
 * UpdateUser replaces a user's group links in the same batch as the row update. AddUser first
 * inserts the user, reads back the new UserID, and then inserts the links with that ID on the same
 * open connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;

using EvvaFen.BusinessLogic.ManageUsers;
using EvvaFen.BusinessLogic.Login;




namespace EvvaFen.Storage.ManageUsers
{
  //=========================================================================
  class CManageUsersStore
  {
    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User> GetUsers()
    {
      // Created before the try block, so an empty Users table yields an empty list.
      List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User> list = new List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Inner joins to Language and UserProfiles drop any user whose LanguageID or UserProfileID
        // has no matching row. Rows are ordered by UserName.
        cmd.CommandText = "SELECT \r\n"
                        + "  Users.Activated AS 'Activated',\r\n"
                        + "  Users.EmailAdress AS 'EmailAdress',\r\n"
                        + "  Users.FirstName AS 'FirstName',\r\n"
                        + "  Users.IsLogged AS 'IsLogged',\r\n"
                        + "  Users.LanguageID AS 'LanguageID',\r\n"
                        + "  Users.LastLogin AS 'LastLogin',\r\n"
                        + "  Users.LastName AS 'LastName',\r\n"
                        + "  Users.Password AS 'Password',\r\n"
                        + "  Users.Rights AS 'Rights',\r\n"
                        + "  Users.UserID AS 'UserID',\r\n"
                        + "  Users.UserName AS 'UserName',\r\n"
                        + "  Users.UserProfileID AS 'UserProfileID',\r\n"
                        + "  Users.WinAut AS 'WinAut',\r\n"
                        + "  UserProfiles.UserProfileName AS 'UserProfileName',\r\n"
                        + "  UserProfiles.UserProfilePermission AS 'UserProfilePermission',\r\n"
                        + "  [Language].LanguageName AS 'LanguageName'\r\n" 
                        + "FROM dbo.Users INNER JOIN \r\n"
                        + "  dbo.[Language] ON Users.LanguageID = [Language].LanguageID INNER JOIN \r\n"
                        + "  dbo.UserProfiles ON Users.UserProfileID = UserProfiles.UserProfileID\r\n"
                        + "ORDER BY UserName ASC";

        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          // A NULL IsLogged becomes false, so the nullable IsLogged is never null once mapped.
          bool? isLogged = null;
          if (reader["IsLogged"] != DBNull.Value)
            isLogged = Convert.ToBoolean(reader["IsLogged"]);
          else
            isLogged = false;

          // Unlike IsLogged, a NULL LastLogin is kept as null.
          DateTime? lastLogin = null;
          if (reader["LastLogin"] != DBNull.Value)
            lastLogin = Convert.ToDateTime(reader["LastLogin"]);

          // Activated, WinAut and the integer columns are converted directly, so a NULL in any of
          // them throws and is wrapped by the catch. Password is decrypted before it reaches the
          // caller.
          list.Add(new EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User()
          {
            Activated = Convert.ToBoolean(reader["Activated"]),
            EmailAdress = reader["EmailAdress"].ToString(),
            FirstName = reader["FirstName"].ToString(),
            IsLogged = isLogged,
            LanguageID = Convert.ToInt32(reader["LanguageID"]),
            LastLogin = lastLogin,
            LastName = reader["LastName"].ToString(),
            Password = CEncrypt.Decrypt(reader["Password"].ToString(), AppSetting.strPassWordKey),
            Rights = reader["Rights"].ToString(),
            UserID = Convert.ToInt32(reader["UserID"]),
            UserName = reader["UserName"].ToString(),
            UserProfileID = Convert.ToInt32(reader["UserProfileID"]),
            WinAut = Convert.ToBoolean(reader["WinAut"]),
            UserProfileName = reader["UserProfileName"].ToString(),
            UserProfilePermission = reader["UserProfilePermission"].ToString(),
            LanguageName = reader["LanguageName"].ToString()
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:GetUsers: " + ex.Message);
      }

      return list;
    }



    //***********************************************************************
    public bool CheckIfUserNameExist(string userName, int userID)
    {
      DataTable dataTable = new DataTable();

      // Counts other users with the same name. Excluding @UserID lets an edited user keep their
      // own name without it being seen as a duplicate; for a new user, pass an ID that no row has.
      string sqlStr = "SELECT \r\n"
                    + "  COUNT(Users.UserID) AS 'Count'\r\n"
                    + "FROM dbo.Users\r\n"
                    + "WHERE\r\n"
                    + "  Users.UserName = @UserName AND Users.UserID != @UserID";

      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = new SqlCommand(sqlStr, thisConnection);
        // Trimmed like the name that AddUser and UpdateUser store, so the check compares the same
        // form.
        cmd.Parameters.AddWithValue("@UserName", userName.Trim());
        cmd.Parameters.AddWithValue("@UserID", userID);

        thisConnection.Open();

        // The adapter runs the command on the connection that is already open.
        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dataTable);

        thisConnection.Close();
        adapter.Dispose();

        // COUNT always returns one row, so this guard only protects against an empty table.
        if (dataTable.Rows.Count > 0)
        {
          if(Convert.ToInt32(dataTable.Rows[0]["Count"]) > 0)
            return true;
        }
      }
      catch (Exception ex)
      {
        throw new Exception("CManageUsersStore:CheckUserName: " + ex.Message);
      }

      // Reached when the count is 0, meaning no other user holds the name.
      return false;
    }

    //***********************************************************************
    public int CountLicenseAvailableUsers()
    {
      Int32 availableUsers = 0;
      DataTable dataTable = new DataTable();

      // Counts activated users, except those whose UserProfileID is 1.
      string sqlStr = "SELECT \r\n"
                    + "  COUNT(Users.UserID) AS 'NumberOfUsers'\r\n"
                    + "FROM dbo.Users\r\n"
                    + "WHERE\r\n"
                    + "  Users.Activated = 1 AND\r\n"
                    + "  Users.UserProfileID != 1";


      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = new SqlCommand(sqlStr, thisConnection);
        // CommandTimeout is in seconds, so 3600 allows the count to run for up to an hour.
        cmd.CommandTimeout = 3600;  // 1 hour

        thisConnection.Open();

        SqlDataAdapter adapter = new SqlDataAdapter(cmd);
        adapter.Fill(dataTable);

        thisConnection.Close();
        adapter.Dispose();

        // Free seats = licensed total minus counted users: a limit of 10 with 7 counted gives 3.
        // The result goes negative when more users are active than licensed, for example 10 - 12 =
        // -2.
        availableUsers = AppSetting.intLicenseNumberOfUsers - Convert.ToInt32(dataTable.Rows[0]["NumberOfUsers"]);
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:CountLicenseAvailableUsers: " + ex.Message);
      }

      return availableUsers;
    }


    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserProfile> GetUserProfiles()
    {
      List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserProfile> list = new List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserProfile>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Sorted by profile name in SQL, so callers get the profiles alphabetically.
        cmd.CommandText = "SELECT \r\n"
                        + "  UserProfiles.UserProfileID AS 'UserProfileID',\r\n"
                        + "  UserProfiles.UserProfileName AS 'UserProfileName',\r\n"
                        + "  UserProfiles.IsDefaultProfile AS 'IsDefaultProfile',\r\n"
                        + "  UserProfiles.UserProfilePermission AS 'UserProfilePermission'\r\n"
                        + "FROM dbo.UserProfiles\r\n"
                        + "ORDER BY UserProfiles.UserProfileName ASC";

        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          // IsDefaultProfile is converted directly, so a NULL there throws and is wrapped by the
          // catch.
          list.Add(new EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserProfile()
          {
            UserProfileID = Convert.ToInt32(reader["UserProfileID"]),
            UserProfileName = reader["UserProfileName"].ToString(),
            IsDefaultProfile = Convert.ToBoolean(reader["IsDefaultProfile"]),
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
        throw new Exception("CManageUsersStore:GetUserProfiles: " + ex.Message);
      }

      return list;
    }


    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.Language> GetLanguage()
    {
      List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.Language> list = new List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.Language>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Sorted by language name; LanguageCulture is passed on as the raw column text.
        cmd.CommandText = "SELECT \r\n"
                        + "  Language.LanguageID AS 'LanguageID',\r\n"
                        + "  Language.LanguageName AS 'LanguageName',\r\n"
                        + "  Language.LanguageCulture AS 'LanguageCulture'\r\n"
                        + "FROM dbo.Language\r\n"
                        + "ORDER BY Language.LanguageName ASC";

        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          list.Add(new EvvaFen.BusinessLogic.ManageUsers.CManageUsers.Language()
          {
            LanguageID = Convert.ToInt32(reader["LanguageID"]),
            LanguageName = reader["LanguageName"].ToString(),
            LanguageCulture = reader["LanguageCulture"].ToString()
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:GetLanguage: " + ex.Message);
      }

      return list;
    }


    //***********************************************************************
    public void UpdateUser(EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User user)
    {
      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        // One batch updates the user row, deletes all of that user's UsersRightsGroups rows, and
        // then inserts one row per entry in user.RightsGroups. An empty list therefore leaves the
        // user in no group.
        string sqlStr = "UPDATE dbo.Users set UserProfileID = @UserProfileID, UserName = @UserName, Password = @Password, FirstName = @FirstName, LastName = @LastName, EmailAdress = @EmailAdress, Activated = @Activated, WinAut = @WinAut, Rights = @Rights, LanguageID = @LanguageID where UserID = @UserID";
        sqlStr = sqlStr + "\r\nDELETE FROM dbo.UsersRightsGroups WHERE UserID = @UserID\r\n";
        // A null RightsGroups throws NullReferenceException here, which the catch wraps.
        if (user.RightsGroups.Count > 0)
        {
          int rgIndex = 0;
          // Two groups give the placeholders @RightsGroupID0 and @RightsGroupID1, both paired with
          // the same @UserID.
          foreach(EvvaFen.BusinessLogic.ManageUsers.CManageUsers.RightsGroup rg in user.RightsGroups)
            sqlStr = sqlStr + "INSERT INTO dbo.UsersRightsGroups (UserID, RightsGroupID) VALUES (@UserID, @RightsGroupID" + (rgIndex++).ToString() + ")\r\n";
        }

        SqlCommand cmd = new SqlCommand(sqlStr, thisConnection);

        cmd.Parameters.AddWithValue("@UserID", user.UserID);
        cmd.Parameters.AddWithValue("@UserName", user.UserName.Trim());
        cmd.Parameters.AddWithValue("@UserProfileID", user.UserProfileID);
        // The password is re-encrypted on every update, so the User must carry the decrypted form
        // that GetUsers returns.
        cmd.Parameters.AddWithValue("@Password", CEncrypt.Encrypt(user.Password, AppSetting.strPassWordKey));
        cmd.Parameters.AddWithValue("@FirstName", user.FirstName);
        cmd.Parameters.AddWithValue("@LastName", user.LastName);
        cmd.Parameters.AddWithValue("@EmailAdress", user.EmailAdress);
        cmd.Parameters.AddWithValue("@LanguageID", user.LanguageID);
        cmd.Parameters.AddWithValue("@Activated", user.Activated);
        cmd.Parameters.AddWithValue("@WinAut", user.WinAut);
        cmd.Parameters.AddWithValue("@Rights", user.Rights);

        // Walks user.RightsGroups in the same order, with a counter that again starts at 0, so
        // each value matches the placeholder built above.
        int paramIndex = 0;
        foreach (EvvaFen.BusinessLogic.ManageUsers.CManageUsers.RightsGroup rg in user.RightsGroups)
          cmd.Parameters.AddWithValue("@RightsGroupID" + (paramIndex++).ToString(), rg.RightsGroupID);

        thisConnection.Open();
        cmd.ExecuteNonQuery();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:UpdateUser: " + ex.Message);
      }
    }

    //***********************************************************************
    public int AddUser(EvvaFen.BusinessLogic.ManageUsers.CManageUsers.User user)
    {
      // Returned unchanged as -1 if the insert yields no row or fails before the ID is read.
      int MaxID = -1;

      try
      {
        //This is a global call to check authority of the caller !!!
        CLoginHandler.CheckUserLogInDate();

        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        // OUTPUT inserted.UserID returns the new identity as a one-row result, so the links below
        // can use it.
        string sqlStr = "INSERT INTO dbo.Users (UserProfileID, UserName, Password, FirstName, LastName, EmailAdress, Activated, WinAut, Rights, LanguageID) OUTPUT inserted.UserID VALUES(@UserProfileID, @UserName, @Password, @FirstName, @LastName, @EmailAdress, @Activated, @WinAut, @Rights, @LanguageID)";

        SqlCommand cmd = new SqlCommand(sqlStr, thisConnection);

        cmd.Parameters.AddWithValue("@UserName", user.UserName.Trim());
        cmd.Parameters.AddWithValue("@UserProfileID", user.UserProfileID);
        cmd.Parameters.AddWithValue("@Password", CEncrypt.Encrypt(user.Password, AppSetting.strPassWordKey));
        cmd.Parameters.AddWithValue("@FirstName", user.FirstName);
        cmd.Parameters.AddWithValue("@LastName", user.LastName);
        cmd.Parameters.AddWithValue("@EmailAdress", user.EmailAdress);
        cmd.Parameters.AddWithValue("@LanguageID", user.LanguageID);
        cmd.Parameters.AddWithValue("@Activated", user.Activated);
        cmd.Parameters.AddWithValue("@WinAut", user.WinAut);
        cmd.Parameters.AddWithValue("@Rights", user.Rights);

        thisConnection.Open();
        MaxID = -1;
        SqlDataReader reader = cmd.ExecuteReader();
        // Only the first row is read, because one inserted user yields one ID.
        while (reader.Read())
        {
          MaxID = Convert.ToInt32(reader["UserID"]);
          break;
        }
        // The reader must be closed before cmd2 runs on the same connection, because a
        // SqlConnection without MARS allows only one open reader at a time.
        reader.Close();

        // The links are inserted only after the user row exists, so MaxID is known. If no ID came
        // back, the inserts would use -1.
        if (user.RightsGroups.Count > 0)
        {
          sqlStr = "";
          int rgIndex = 0;
          foreach (EvvaFen.BusinessLogic.ManageUsers.CManageUsers.RightsGroup rg in user.RightsGroups)
            sqlStr = sqlStr + "INSERT INTO dbo.UsersRightsGroups (UserID, RightsGroupID) VALUES (@UserID, @RightsGroupID" + (rgIndex++).ToString() + ")\r\n";

          // Builds a second batch of numbered inserts, in the same way as in UpdateUser.
          SqlCommand cmd2 = new SqlCommand(sqlStr, thisConnection);
          cmd2.Parameters.AddWithValue("@UserID", MaxID);
          int paramIndex = 0;
          foreach (EvvaFen.BusinessLogic.ManageUsers.CManageUsers.RightsGroup rg in user.RightsGroups)
            cmd2.Parameters.AddWithValue("@RightsGroupID" + (paramIndex++).ToString(), rg.RightsGroupID);
          cmd2.ExecuteNonQuery();
        }

        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:AddUser: " + ex.Message);
      }

      return MaxID;
    }


    //***********************************************************************
    public List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserRightsGroup> GetUsersRightsGroups()
    {
      // Returns every link for every user in one list, not filtered by user.
      List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserRightsGroup> list = new List<EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserRightsGroup>();

      try
      {
        SqlConnection thisConnection = new SqlConnection(AppSetting.strConnectionString);
        SqlCommand cmd = thisConnection.CreateCommand();
        cmd.CommandType = CommandType.Text;

        // Ordered by UserID and then by group name, so each user's groups are adjacent and
        // alphabetical.
        cmd.CommandText = "SELECT \r\n"
                        + "  UsersRightsGroups.UserID AS 'UserID',\r\n"
                        + "  RightsGroups.RightsGroupName AS 'RightsGroupName',\r\n"
                        + "  RightsGroups.RightsGroupID AS 'RightsGroupID'\r\n"
                        + "FROM dbo.UsersRightsGroups INNER JOIN \r\n"
                        + "  dbo.RightsGroups ON UsersRightsGroups.RightsGroupID = RightsGroups.RightsGroupID\r\n"
                        + "ORDER BY UsersRightsGroups.UserID ASC,  RightsGroups.RightsGroupName ASC";

        thisConnection.Open();
        SqlDataReader reader = cmd.ExecuteReader();

        while (reader.Read())
        {
          list.Add(new EvvaFen.BusinessLogic.ManageUsers.CManageUsers.UserRightsGroup()
          {
            UserID = Convert.ToInt32(reader["UserID"]),
            RightsGroupName = reader["RightsGroupName"].ToString(),
            RightsGroupID = Convert.ToInt32(reader["RightsGroupID"])
          });
        }

        // Kill the data reader / connection
        reader.Close();
        thisConnection.Close();
      }
      catch (Exception ex)
      {
        // A sql error has occurred throw the exception 
        throw new Exception("CManageUsersStore:GetUsersRightsGroups: " + ex.Message);
      }

      return list;
    }

  }
}
