-- EvvaFen database schema (SQL Server, T-SQL): the 28 tables the program uses and the seed rows
-- its start needs. Run it once against an empty database; every table lives in dbo.
--
-- Users, entities, recon groups and accounts are never deleted by the program (users are
-- deactivated), so the foreign keys among them have no cascade. The cascades below are the ones
-- where the program deletes a parent row and leaves the dependants to the database.

-- Languages the users can have. LanguageCulture is a two-letter code: the new-user form matches
-- it against the first two letters of the Windows culture and falls back to 'en', the grid sets
-- it as the UI culture, and "Default_" + LanguageCulture names the default column settings.
CREATE TABLE dbo.[Language] (
    LanguageID int NOT NULL PRIMARY KEY,
    LanguageName nvarchar(50) NOT NULL,
    LanguageCulture nvarchar(10) NOT NULL
);
GO

CREATE TABLE dbo.UserProfiles (
    UserProfileID int IDENTITY(1,1) PRIMARY KEY,
    UserProfileName nvarchar(100) NOT NULL,
    IsDefaultProfile bit NOT NULL DEFAULT (0),
    UserProfilePermission nvarchar(max) NULL
);
GO

CREATE TABLE dbo.Users (
    UserID int IDENTITY(1,1) PRIMARY KEY,
    UserProfileID int NOT NULL,
    UserName nvarchar(100) NOT NULL,
    Password nvarchar(512) NULL,
    FirstName nvarchar(100) NULL,
    LastName nvarchar(100) NULL,
    EmailAdress nvarchar(256) NULL,
    Title nvarchar(100) NULL,
    Activated bit NOT NULL DEFAULT (1),
    WinAut bit NOT NULL DEFAULT (0),
    IsLogged bit NULL DEFAULT (0),
    LastLogin datetime NULL,
    Rights nvarchar(max) NULL,
    LanguageID int NOT NULL,
    CONSTRAINT FK_Users_UserProfiles FOREIGN KEY (UserProfileID) REFERENCES dbo.UserProfiles (UserProfileID),
    CONSTRAINT FK_Users_Language FOREIGN KEY (LanguageID) REFERENCES dbo.[Language] (LanguageID)
);
GO

CREATE TABLE dbo.RightsGroups (
    RightsGroupID int IDENTITY(1,1) PRIMARY KEY,
    RightsGroupName nvarchar(100) NOT NULL,
    RightsGroupConditions nvarchar(max) NULL
);
GO

CREATE TABLE dbo.UsersRightsGroups (
    UserID int NOT NULL,
    RightsGroupID int NOT NULL,
    CONSTRAINT PK_UsersRightsGroups PRIMARY KEY (UserID, RightsGroupID),
    CONSTRAINT FK_UsersRightsGroups_Users FOREIGN KEY (UserID) REFERENCES dbo.Users (UserID),
    -- DeleteRightsGroup deletes only the RightsGroups row; its memberships go with it.
    CONSTRAINT FK_UsersRightsGroups_RightsGroups FOREIGN KEY (RightsGroupID) REFERENCES dbo.RightsGroups (RightsGroupID) ON DELETE CASCADE
);
GO

-- Exactly one row. DBVersion must equal AppSetting.DBVersion.
CREATE TABLE dbo.GeneralSettings (
    DBVersion smallint NOT NULL,
    Reseller smallint NOT NULL DEFAULT (0),
    CustomerNumber nvarchar(50) NULL,
    License nvarchar(max) NULL,
    LimitSearch int NULL,
    EnableMultiImpUser bit NULL,
    PBEnable bit NULL,
    PBMailNotificationRecipient nvarchar(1000) NULL,
    PBMailSendCompletedMessage bit NULL,
    PBMailSendError bit NULL,
    DBLogDeleteDaysBackInTime int NULL,
    MailSettings nvarchar(max) NULL,
    GlobalLayoutAdminOnly bit NULL,
    RemoveAuditLogsOlderThan int NULL,
    HistoryTransLimit int NOT NULL,
    HistoryDaysLimit int NOT NULL,
    HistoryRGTransLimit int NOT NULL
);
GO

CREATE TABLE dbo.Entities (
    EntityID int IDENTITY(1,1) PRIMARY KEY,
    EntityName nvarchar(100) NULL,
    EntityNo nvarchar(50) NULL,
    CompanyName nvarchar(100) NULL,
    Adress1 nvarchar(100) NULL,
    Adress2 nvarchar(100) NULL,
    ZipCode nvarchar(20) NULL,
    City nvarchar(100) NULL
);
GO

-- ColumnsSettingsID names a set of ColumnsSettings rows (not unique there), so it has no foreign
-- key. DefaultDiviationAccountID and ExportToAccountID point at Accounts without a foreign key,
-- which would make a cycle with Accounts.ReconGroupID.
CREATE TABLE dbo.ReconGroups (
    ReconGroupID int IDENTITY(1,1) PRIMARY KEY,
    EntityID int NOT NULL,
    ReconGroupName nvarchar(100) NULL,
    ColumnsSettingsID int NULL,
    AutoReconciliationActive int NULL,
    LastReconciliation smallint NULL,
    DefaultDiviationAccountID int NULL,
    DeviationLimit decimal(18,2) NULL,
    DeviationTransInfoFromNewest bit NULL,
    ExportToAccountID int NULL,
    ReconcileInBackground bit NOT NULL DEFAULT (0),
    CONSTRAINT FK_ReconGroups_Entities FOREIGN KEY (EntityID) REFERENCES dbo.Entities (EntityID)
);
GO

CREATE TABLE dbo.Accounts (
    AccountID int IDENTITY(1,1) PRIMARY KEY,
    ReconGroupID int NOT NULL,
    Account nvarchar(100) NULL,
    Balance decimal(18,2) NOT NULL DEFAULT (0),
    AccountType int NOT NULL DEFAULT (0),
    CONSTRAINT FK_Accounts_ReconGroups FOREIGN KEY (ReconGroupID) REFERENCES dbo.ReconGroups (ReconGroupID)
);
GO

-- One row per grid column of a column-settings profile. The program picks a new
-- ColumnsSettingsID itself (MAX + 1), so it is not an identity.
CREATE TABLE dbo.ColumnsSettings (
    ColumnsSettingsID int NOT NULL,
    ColumnsSettingsName nvarchar(100) NOT NULL,
    ColumnName nvarchar(50) NOT NULL,
    GridColumnName nvarchar(100) NULL,
    ShowColumn bit NOT NULL DEFAULT (1),
    IsEditable bit NOT NULL DEFAULT (0),
    IsFiltered bit NOT NULL DEFAULT (0),
    FilterSettings nvarchar(max) NULL,
    [Order] int NOT NULL DEFAULT (0),
    CONSTRAINT PK_ColumnsSettings PRIMARY KEY (ColumnsSettingsID, ColumnName)
);
GO

CREATE TABLE dbo.ImportInterfaces (
    ImportInterfaceID int IDENTITY(1,1) PRIMARY KEY,
    ImportName nvarchar(256) NULL,
    [Type] nvarchar(50) NULL,
    Script nvarchar(max) NULL,
    DLL varbinary(max) NULL,
    Paths nvarchar(max) NULL,
    ActivateParameters bit NOT NULL DEFAULT (0),
    ParametersSettings nvarchar(max) NULL,
    ActivateTranslation bit NOT NULL DEFAULT (0),
    TranslationSettings nvarchar(max) NULL,
    ImportMultipleEntities bit NOT NULL DEFAULT (0),
    ImportMultipleEntitiesFileFilter nvarchar(256) NULL,
    ImportMultipleEntitiesPath nvarchar(1024) NULL,
    ImportMultipleEntitiesPathArchive nvarchar(1024) NULL,
    ModifiedDate datetime NULL,
    ExcludeTransactions bit NOT NULL DEFAULT (0),
    AccessTokenURL nvarchar(max) NULL,
    ClientID nvarchar(max) NULL,
    ClientSecret nvarchar(max) NULL
);
GO

-- One row per import or registration batch. UpdateType holds the negative user id while the
-- batch is pending. ImportInterfaceID has no foreign key: the batch outlives its interface (the
-- program always reads the interface through a LEFT JOIN).
CREATE TABLE dbo.UpdateTrans (
    UpdateID int IDENTITY(1,1) PRIMARY KEY,
    PathInfo nvarchar(1024) NULL,
    FileDate datetime NULL,
    FileSize bigint NOT NULL DEFAULT (0),
    UserID int NOT NULL,
    ImportInterfaceID int NULL,
    UpdateType int NOT NULL,
    ExcludeImported bit NOT NULL DEFAULT (0),
    UpdateDate datetime NOT NULL DEFAULT (getdate()),
    DV int NULL
);
GO

-- One row per reconciliation. UserID is the negative user id while it is being built.
CREATE TABLE dbo.ReconTrans (
    ReconID bigint IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    ReconRuleID int NULL,
    ReconDate datetime NOT NULL DEFAULT (getdate())
);
GO

CREATE TABLE dbo.Transactions (
    TransID bigint IDENTITY(1,1) PRIMARY KEY,
    AccountID int NOT NULL,
    UpdateID int NOT NULL,
    ReconID bigint NULL,
    ReconDate datetime NULL,
    ReconRuleID int NULL,
    ReconUserID int NULL,
    OpUserID int NULL,
    DevID bigint NULL,
    Flag int NULL,
    Date1 datetime NOT NULL,
    Date2 datetime NULL,
    Period int NOT NULL,
    RefType nvarchar(255) NULL,
    Ref nvarchar(255) NULL,
    Amount decimal(18,2) NOT NULL,
    SAmount decimal(18,2) NOT NULL,
    Amount2 decimal(18,2) NULL,
    SAmount2 decimal(18,2) NULL,
    [Text] nvarchar(4000) NULL,
    Notes nvarchar(4000) NULL,
    Extra1 nvarchar(255) NULL,
    Extra2 nvarchar(255) NULL,
    Extra3 nvarchar(255) NULL,
    Extra4 nvarchar(255) NULL,
    Extra5 nvarchar(255) NULL,
    Extra6 nvarchar(255) NULL,
    Extra7 nvarchar(255) NULL,
    Extra8 nvarchar(255) NULL,
    Extra9 nvarchar(255) NULL,
    Extra10 nvarchar(255) NULL,
    Extra11 nvarchar(255) NULL,
    Extra12 nvarchar(255) NULL,
    Extra13 nvarchar(255) NULL,
    Extra14 nvarchar(255) NULL,
    Extra15 nvarchar(255) NULL,
    Extra16 nvarchar(255) NULL,
    Extra17 nvarchar(255) NULL,
    Extra18 nvarchar(255) NULL,
    Extra19 nvarchar(255) NULL,
    Extra20 nvarchar(255) NULL,
    Extra21 nvarchar(255) NULL,
    Extra22 nvarchar(255) NULL,
    Extra23 nvarchar(255) NULL,
    Extra24 nvarchar(255) NULL,
    Extra25 nvarchar(255) NULL,
    Extra26 nvarchar(255) NULL,
    Extra27 nvarchar(255) NULL,
    Extra28 nvarchar(255) NULL,
    Extra29 nvarchar(255) NULL,
    Extra30 nvarchar(255) NULL,
    CONSTRAINT FK_Transactions_Accounts FOREIGN KEY (AccountID) REFERENCES dbo.Accounts (AccountID),
    -- Undoing or discarding an import deletes only its UpdateTrans row (UndoUpdateID,
    -- DeleteUpdateIDUpdateTypeMinusUserID, CImport.DeleteUpdateID); its transactions go with it.
    CONSTRAINT FK_Transactions_UpdateTrans FOREIGN KEY (UpdateID) REFERENCES dbo.UpdateTrans (UpdateID) ON DELETE CASCADE,
    -- Several undo paths delete ReconTrans rows and then treat "ReconID IS NULL" as open again
    -- (and the move to history deletes ReconTrans before the transactions that point at it).
    CONSTRAINT FK_Transactions_ReconTrans FOREIGN KEY (ReconID) REFERENCES dbo.ReconTrans (ReconID) ON DELETE SET NULL
);
GO

-- One row per move of reconciled transactions to history. Status: 1 moving, 2 copied, 3 done.
CREATE TABLE dbo.ReconTransHistoryOp (
    ReconHistoryID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    Active bit NOT NULL DEFAULT (0),
    ReconGroupID int NULL,
    ReconDate datetime NULL,
    Status int NOT NULL,
    [Date] datetime NOT NULL DEFAULT (getdate())
);
GO

-- The archive copy of reconciled Transactions rows. ReconID keeps the id of a ReconTrans row
-- that is deleted by the move, so it has no foreign key.
CREATE TABLE dbo.ReconTransHistory (
    TransHistoryID bigint IDENTITY(1,1) PRIMARY KEY,
    ReconHistoryID int NOT NULL,
    UpdateID int NOT NULL,
    AccountID int NOT NULL,
    ReconID bigint NULL,
    ReconDate datetime NULL,
    ReconRuleID int NULL,
    UserID int NULL,
    OpUserID int NULL,
    DevID bigint NULL,
    Flag int NULL,
    Date1 datetime NOT NULL,
    Date2 datetime NULL,
    Period int NOT NULL,
    RefType nvarchar(255) NULL,
    Ref nvarchar(255) NULL,
    Amount decimal(18,2) NOT NULL,
    SAmount decimal(18,2) NOT NULL,
    Amount2 decimal(18,2) NULL,
    SAmount2 decimal(18,2) NULL,
    [Text] nvarchar(4000) NULL,
    Notes nvarchar(4000) NULL,
    Extra1 nvarchar(255) NULL,
    Extra2 nvarchar(255) NULL,
    Extra3 nvarchar(255) NULL,
    Extra4 nvarchar(255) NULL,
    Extra5 nvarchar(255) NULL,
    Extra6 nvarchar(255) NULL,
    Extra7 nvarchar(255) NULL,
    Extra8 nvarchar(255) NULL,
    Extra9 nvarchar(255) NULL,
    Extra10 nvarchar(255) NULL,
    Extra11 nvarchar(255) NULL,
    Extra12 nvarchar(255) NULL,
    Extra13 nvarchar(255) NULL,
    Extra14 nvarchar(255) NULL,
    Extra15 nvarchar(255) NULL,
    Extra16 nvarchar(255) NULL,
    Extra17 nvarchar(255) NULL,
    Extra18 nvarchar(255) NULL,
    Extra19 nvarchar(255) NULL,
    Extra20 nvarchar(255) NULL,
    Extra21 nvarchar(255) NULL,
    Extra22 nvarchar(255) NULL,
    Extra23 nvarchar(255) NULL,
    Extra24 nvarchar(255) NULL,
    Extra25 nvarchar(255) NULL,
    Extra26 nvarchar(255) NULL,
    Extra27 nvarchar(255) NULL,
    Extra28 nvarchar(255) NULL,
    Extra29 nvarchar(255) NULL,
    Extra30 nvarchar(255) NULL,
    -- FExportTransToAccount's reset deletes only the ReconTransHistoryOp rows of a group; the
    -- history rows go with them.
    CONSTRAINT FK_ReconTransHistory_ReconTransHistoryOp FOREIGN KEY (ReconHistoryID) REFERENCES dbo.ReconTransHistoryOp (ReconHistoryID) ON DELETE CASCADE
);
GO

CREATE TABLE dbo.ReconRulesStandardGroups (
    SReconRuleGroupID int IDENTITY(1,1) PRIMARY KEY,
    SReconRuleGroupName nvarchar(100) NOT NULL,
    SReconRuleGroupDescription nvarchar(1000) NULL
);
GO

CREATE TABLE dbo.ReconRulesStandard (
    SReconRuleID int IDENTITY(1,1) PRIMARY KEY,
    SReconRuleGroupID int NOT NULL,
    SReconName nvarchar(256) NULL,
    SReconOrder int NOT NULL DEFAULT (0),
    SReconSettings nvarchar(max) NULL,
    SUpdatedByUserID int NULL,
    SUpdateDate datetime NULL,
    -- DeleteStandardReconRuleGroup deletes only the group row; its rules go with it.
    CONSTRAINT FK_ReconRulesStandard_ReconRulesStandardGroups FOREIGN KEY (SReconRuleGroupID) REFERENCES dbo.ReconRulesStandardGroups (SReconRuleGroupID) ON DELETE CASCADE
);
GO

-- A row with SReconRuleID set is a link from a recon group to a standard rule and carries no
-- name, settings or user of its own; UpdatedByUserID is read without a NULL check, hence the
-- default.
CREATE TABLE dbo.ReconRules (
    ReconRuleID int IDENTITY(1,1) PRIMARY KEY,
    ReconGroupID int NOT NULL,
    SReconRuleID int NULL,
    ReconName nvarchar(256) NULL,
    ReconOrder int NOT NULL DEFAULT (0),
    ReconSettings nvarchar(max) NULL,
    IsSuggestionRule bit NOT NULL DEFAULT (0),
    UpdatedByUserID int NOT NULL DEFAULT (0),
    UpdateDate datetime NULL,
    CONSTRAINT FK_ReconRules_ReconGroups FOREIGN KEY (ReconGroupID) REFERENCES dbo.ReconGroups (ReconGroupID),
    -- DeleteStandardReconRule deletes only the standard rule; the links to it go with it.
    CONSTRAINT FK_ReconRules_ReconRulesStandard FOREIGN KEY (SReconRuleID) REFERENCES dbo.ReconRulesStandard (SReconRuleID) ON DELETE CASCADE
);
GO

-- Undo bookkeeping (OperationType 11, 12, 2).
CREATE TABLE dbo.Operation (
    OperationID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    OperationType int NOT NULL,
    Active bit NOT NULL DEFAULT (0),
    [Description] nvarchar(256) NULL,
    [Date] datetime NOT NULL DEFAULT (getdate())
);
GO

-- Lengths follow the truncation in CAppFunctions.InsertDBLogExtended.
CREATE TABLE dbo.DBLog (
    LogID bigint IDENTITY(1,1) PRIMARY KEY,
    LogDate datetime NOT NULL DEFAULT (getdate()),
    UserID int NULL,
    Message nvarchar(4000) NULL,
    [Status] smallint NULL,
    [TypeID] int NULL,
    [Type] nvarchar(30) NULL,
    BatchID int NULL,
    ReconGroupID int NULL,
    PathInfo nvarchar(1024) NULL,
    ImportedTrans int NULL,
    ExcludedTrans int NULL,
    OpenTrans int NULL,
    ReconciledTrans int NULL,
    PHours int NULL,
    PMinutes int NULL,
    PSeconds int NULL,
    ImportName nvarchar(256) NULL,
    ReconName nvarchar(50) NULL,
    MovedTrans bigint NULL
);
GO

-- Written by the Audit.NET SQL provider (004_MiteVio), read by the audit log viewer.
CREATE TABLE dbo.AuditLog (
    EventId bigint IDENTITY(1,1) PRIMARY KEY,
    JsonData nvarchar(max) NOT NULL,
    UserId int NULL,
    [TimeStamp] datetime NOT NULL DEFAULT (getdate()),
    EntryType nvarchar(100) NULL
);
GO

CREATE TABLE dbo.Reports (
    ReportID int IDENTITY(1,1) PRIMARY KEY,
    ReportName nvarchar(256) NULL,
    Settings nvarchar(max) NULL,
    ReportType int NOT NULL DEFAULT (1),
    Enable bit NOT NULL DEFAULT (1)
);
GO

CREATE TABLE dbo.GridLayouts (
    GridLayoutID int IDENTITY(1,1) PRIMARY KEY,
    UserID int NOT NULL,
    GridType int NOT NULL,
    XML nvarchar(max) NULL,
    Name nvarchar(256) NULL
);
GO

-- Global (shared) transaction grid layouts. SSplit: bits 0-1 split mode, bit 7 synchronised.
CREATE TABLE dbo.TransactionGridLayoutsStandard (
    SGridLayoutID int IDENTITY(1,1) PRIMARY KEY,
    SName nvarchar(256) NULL,
    SSplit int NOT NULL DEFAULT (0),
    SXML nvarchar(max) NULL,
    SSplitXML nvarchar(max) NULL
);
GO

-- A recon group's own layouts; a row with SGridLayoutID set only points at a global layout.
-- [Type] is selected by CReconcileGrid.LoadGridLayoutsList and written by nothing.
CREATE TABLE dbo.TransactionGridLayouts (
    GridLayoutID int IDENTITY(1,1) PRIMARY KEY,
    SGridLayoutID int NULL,
    ReconGroupID int NOT NULL,
    Name nvarchar(256) NULL,
    -- NULL in a row that points at a global layout (AddGlobalLayoutToRecongroup writes NULL).
    Split int NULL DEFAULT (0),
    XML nvarchar(max) NULL,
    SplitXML nvarchar(max) NULL,
    [Type] int NULL,
    CONSTRAINT FK_TransactionGridLayouts_ReconGroups FOREIGN KEY (ReconGroupID) REFERENCES dbo.ReconGroups (ReconGroupID),
    -- DeleteGlobalLayout deletes only the global layout; the recon groups' pointers to it go
    -- with it (a pointer left behind fails to load: its SSplit reads as NULL).
    CONSTRAINT FK_TransactionGridLayouts_TransactionGridLayoutsStandard FOREIGN KEY (SGridLayoutID) REFERENCES dbo.TransactionGridLayoutsStandard (SGridLayoutID) ON DELETE CASCADE
);
GO

-- The layout a user last chose for a recon group; NULL means the standard layout. GridLayoutID
-- has no foreign key: DeleteLayout does not clear the choices that point at the layout.
CREATE TABLE dbo.ReconGroupGridLayout (
    UserID int NOT NULL,
    ReconGroupID int NOT NULL,
    GridLayoutID int NULL,
    CONSTRAINT PK_ReconGroupGridLayout PRIMARY KEY (UserID, ReconGroupID)
);
GO

CREATE TABLE dbo.UserLayout (
    UserID int NOT NULL PRIMARY KEY,
    Layout nvarchar(max) NULL
);
GO

-- ---------------------------------------------------------------------------------------------
-- Seed rows
-- ---------------------------------------------------------------------------------------------

-- No licence: License stays NULL until one is entered, and the login refuses without it.
-- PBEnable = 1 lets the batch switches /A /R /U run; the other values are the program's own
-- fallbacks (70000 search rows, 90 days of DBLog, 12 months of AuditLog). MailSettings NULL means
-- e-mail is off.
INSERT INTO dbo.GeneralSettings (DBVersion, Reseller, CustomerNumber, License, LimitSearch, EnableMultiImpUser, PBEnable, PBMailNotificationRecipient, PBMailSendCompletedMessage, PBMailSendError, DBLogDeleteDaysBackInTime, MailSettings, GlobalLayoutAdminOnly, RemoveAuditLogsOlderThan, HistoryTransLimit, HistoryDaysLimit, HistoryRGTransLimit)
VALUES (1, 0, NULL, NULL, 70000, 0, 1, NULL, 0, 0, 90, NULL, 0, 12, 5000000, 90, 1000000);
GO

INSERT INTO dbo.[Language] (LanguageID, LanguageName, LanguageCulture) VALUES
(1, 'English', 'en'),
(2, 'Svenska', 'sv'),
(3, 'Norsk', 'no');
GO

-- The built-in profiles, inserted one at a time into the empty table so that they get the ids
-- the program tests: 1 sysadmin (not counted against the licence), 4 user (the new-user
-- default). Their permissions are fixed in code, so UserProfilePermission stays NULL (which also
-- hides their Delete button); IsDefaultProfile keeps their name and permissions from being
-- rewritten by the profile editor.
INSERT INTO dbo.UserProfiles (UserProfileName, IsDefaultProfile, UserProfilePermission) VALUES ('sysadmin', 1, NULL);
INSERT INTO dbo.UserProfiles (UserProfileName, IsDefaultProfile, UserProfilePermission) VALUES ('admin', 1, NULL);
INSERT INTO dbo.UserProfiles (UserProfileName, IsDefaultProfile, UserProfilePermission) VALUES ('entityadmin', 1, NULL);
INSERT INTO dbo.UserProfiles (UserProfileName, IsDefaultProfile, UserProfilePermission) VALUES ('user', 1, NULL);
GO

-- Password "sysadmin", stored as CEncrypt.Encrypt("sysadmin", AppSetting.strPassWordKey).
INSERT INTO dbo.Users (UserProfileID, UserName, Password, FirstName, LastName, EmailAdress, Activated, WinAut, IsLogged, Rights, LanguageID)
VALUES (1, 'sysadmin', 'WF4iTUXtwVUkTfnua0Tkzw==', NULL, NULL, NULL, 1, 0, 0, NULL, 1);
GO

-- Default column settings per language ("Default_" + LanguageCulture): one row per column of the
-- transaction grid, in grid order. Columns not listed here are hidden by the grid.
INSERT INTO dbo.ColumnsSettings (ColumnsSettingsID, ColumnsSettingsName, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, FilterSettings, [Order]) VALUES
(1, 'Default_en', 'RSelect', 'Select', 1, 1, 0, NULL, 1),
(1, 'Default_en', 'Flag', 'Flag', 1, 0, 0, NULL, 2),
(1, 'Default_en', 'Account', 'Account', 1, 0, 0, NULL, 3),
(1, 'Default_en', 'Date1', 'Date', 1, 0, 0, NULL, 4),
(1, 'Default_en', 'Date2', 'Date 2', 0, 0, 0, NULL, 5),
(1, 'Default_en', 'Period', 'Period', 1, 0, 0, NULL, 6),
(1, 'Default_en', 'RefType', 'Reference Type', 1, 0, 0, NULL, 7),
(1, 'Default_en', 'Ref', 'Reference', 1, 0, 0, NULL, 8),
(1, 'Default_en', 'Text', 'Text', 1, 0, 0, NULL, 9),
(1, 'Default_en', 'Amount', 'Amount', 1, 0, 0, NULL, 10),
(1, 'Default_en', 'Amount2', 'Amount 2', 0, 0, 0, NULL, 11),
(1, 'Default_en', 'Notes', 'Notes', 1, 1, 0, NULL, 12),
(1, 'Default_en', 'Extra1', 'Extra 1', 0, 0, 0, NULL, 13),
(1, 'Default_en', 'Extra2', 'Extra 2', 0, 0, 0, NULL, 14),
(1, 'Default_en', 'Extra3', 'Extra 3', 0, 0, 0, NULL, 15),
(1, 'Default_en', 'Extra4', 'Extra 4', 0, 0, 0, NULL, 16),
(1, 'Default_en', 'Extra5', 'Extra 5', 0, 0, 0, NULL, 17),
(1, 'Default_en', 'Extra6', 'Extra 6', 0, 0, 0, NULL, 18),
(1, 'Default_en', 'Extra7', 'Extra 7', 0, 0, 0, NULL, 19),
(1, 'Default_en', 'Extra8', 'Extra 8', 0, 0, 0, NULL, 20),
(1, 'Default_en', 'Extra9', 'Extra 9', 0, 0, 0, NULL, 21),
(1, 'Default_en', 'Extra10', 'Extra 10', 0, 0, 0, NULL, 22),
(1, 'Default_en', 'Extra11', 'Extra 11', 0, 0, 0, NULL, 23),
(1, 'Default_en', 'Extra12', 'Extra 12', 0, 0, 0, NULL, 24),
(1, 'Default_en', 'Extra13', 'Extra 13', 0, 0, 0, NULL, 25),
(1, 'Default_en', 'Extra14', 'Extra 14', 0, 0, 0, NULL, 26),
(1, 'Default_en', 'Extra15', 'Extra 15', 0, 0, 0, NULL, 27),
(1, 'Default_en', 'Extra16', 'Extra 16', 0, 0, 0, NULL, 28),
(1, 'Default_en', 'Extra17', 'Extra 17', 0, 0, 0, NULL, 29),
(1, 'Default_en', 'Extra18', 'Extra 18', 0, 0, 0, NULL, 30),
(1, 'Default_en', 'Extra19', 'Extra 19', 0, 0, 0, NULL, 31),
(1, 'Default_en', 'Extra20', 'Extra 20', 0, 0, 0, NULL, 32),
(1, 'Default_en', 'Extra21', 'Extra 21', 0, 0, 0, NULL, 33),
(1, 'Default_en', 'Extra22', 'Extra 22', 0, 0, 0, NULL, 34),
(1, 'Default_en', 'Extra23', 'Extra 23', 0, 0, 0, NULL, 35),
(1, 'Default_en', 'Extra24', 'Extra 24', 0, 0, 0, NULL, 36),
(1, 'Default_en', 'Extra25', 'Extra 25', 0, 0, 0, NULL, 37),
(1, 'Default_en', 'Extra26', 'Extra 26', 0, 0, 0, NULL, 38),
(1, 'Default_en', 'Extra27', 'Extra 27', 0, 0, 0, NULL, 39),
(1, 'Default_en', 'Extra28', 'Extra 28', 0, 0, 0, NULL, 40),
(1, 'Default_en', 'Extra29', 'Extra 29', 0, 0, 0, NULL, 41),
(1, 'Default_en', 'Extra30', 'Extra 30', 0, 0, 0, NULL, 42),
(1, 'Default_en', 'ReconID', 'Recon ID', 1, 0, 0, NULL, 43),
(1, 'Default_en', 'ReconDate', 'Recon Date', 1, 0, 0, NULL, 44),
(1, 'Default_en', 'UserName', 'Reconciled By', 1, 0, 0, NULL, 45);
GO
INSERT INTO dbo.ColumnsSettings (ColumnsSettingsID, ColumnsSettingsName, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, FilterSettings, [Order]) VALUES
(2, 'Default_sv', 'RSelect', 'Välj', 1, 1, 0, NULL, 1),
(2, 'Default_sv', 'Flag', 'Flagga', 1, 0, 0, NULL, 2),
(2, 'Default_sv', 'Account', 'Konto', 1, 0, 0, NULL, 3),
(2, 'Default_sv', 'Date1', 'Datum', 1, 0, 0, NULL, 4),
(2, 'Default_sv', 'Date2', 'Datum 2', 0, 0, 0, NULL, 5),
(2, 'Default_sv', 'Period', 'Period', 1, 0, 0, NULL, 6),
(2, 'Default_sv', 'RefType', 'Referenstyp', 1, 0, 0, NULL, 7),
(2, 'Default_sv', 'Ref', 'Referens', 1, 0, 0, NULL, 8),
(2, 'Default_sv', 'Text', 'Text', 1, 0, 0, NULL, 9),
(2, 'Default_sv', 'Amount', 'Belopp', 1, 0, 0, NULL, 10),
(2, 'Default_sv', 'Amount2', 'Belopp 2', 0, 0, 0, NULL, 11),
(2, 'Default_sv', 'Notes', 'Anteckningar', 1, 1, 0, NULL, 12),
(2, 'Default_sv', 'Extra1', 'Extra 1', 0, 0, 0, NULL, 13),
(2, 'Default_sv', 'Extra2', 'Extra 2', 0, 0, 0, NULL, 14),
(2, 'Default_sv', 'Extra3', 'Extra 3', 0, 0, 0, NULL, 15),
(2, 'Default_sv', 'Extra4', 'Extra 4', 0, 0, 0, NULL, 16),
(2, 'Default_sv', 'Extra5', 'Extra 5', 0, 0, 0, NULL, 17),
(2, 'Default_sv', 'Extra6', 'Extra 6', 0, 0, 0, NULL, 18),
(2, 'Default_sv', 'Extra7', 'Extra 7', 0, 0, 0, NULL, 19),
(2, 'Default_sv', 'Extra8', 'Extra 8', 0, 0, 0, NULL, 20),
(2, 'Default_sv', 'Extra9', 'Extra 9', 0, 0, 0, NULL, 21),
(2, 'Default_sv', 'Extra10', 'Extra 10', 0, 0, 0, NULL, 22),
(2, 'Default_sv', 'Extra11', 'Extra 11', 0, 0, 0, NULL, 23),
(2, 'Default_sv', 'Extra12', 'Extra 12', 0, 0, 0, NULL, 24),
(2, 'Default_sv', 'Extra13', 'Extra 13', 0, 0, 0, NULL, 25),
(2, 'Default_sv', 'Extra14', 'Extra 14', 0, 0, 0, NULL, 26),
(2, 'Default_sv', 'Extra15', 'Extra 15', 0, 0, 0, NULL, 27),
(2, 'Default_sv', 'Extra16', 'Extra 16', 0, 0, 0, NULL, 28),
(2, 'Default_sv', 'Extra17', 'Extra 17', 0, 0, 0, NULL, 29),
(2, 'Default_sv', 'Extra18', 'Extra 18', 0, 0, 0, NULL, 30),
(2, 'Default_sv', 'Extra19', 'Extra 19', 0, 0, 0, NULL, 31),
(2, 'Default_sv', 'Extra20', 'Extra 20', 0, 0, 0, NULL, 32),
(2, 'Default_sv', 'Extra21', 'Extra 21', 0, 0, 0, NULL, 33),
(2, 'Default_sv', 'Extra22', 'Extra 22', 0, 0, 0, NULL, 34),
(2, 'Default_sv', 'Extra23', 'Extra 23', 0, 0, 0, NULL, 35),
(2, 'Default_sv', 'Extra24', 'Extra 24', 0, 0, 0, NULL, 36),
(2, 'Default_sv', 'Extra25', 'Extra 25', 0, 0, 0, NULL, 37),
(2, 'Default_sv', 'Extra26', 'Extra 26', 0, 0, 0, NULL, 38),
(2, 'Default_sv', 'Extra27', 'Extra 27', 0, 0, 0, NULL, 39),
(2, 'Default_sv', 'Extra28', 'Extra 28', 0, 0, 0, NULL, 40),
(2, 'Default_sv', 'Extra29', 'Extra 29', 0, 0, 0, NULL, 41),
(2, 'Default_sv', 'Extra30', 'Extra 30', 0, 0, 0, NULL, 42),
(2, 'Default_sv', 'ReconID', 'Avstämnings-ID', 1, 0, 0, NULL, 43),
(2, 'Default_sv', 'ReconDate', 'Avstämningsdatum', 1, 0, 0, NULL, 44),
(2, 'Default_sv', 'UserName', 'Avstämd av', 1, 0, 0, NULL, 45);
GO
INSERT INTO dbo.ColumnsSettings (ColumnsSettingsID, ColumnsSettingsName, ColumnName, GridColumnName, ShowColumn, IsEditable, IsFiltered, FilterSettings, [Order]) VALUES
(3, 'Default_no', 'RSelect', 'Velg', 1, 1, 0, NULL, 1),
(3, 'Default_no', 'Flag', 'Flagg', 1, 0, 0, NULL, 2),
(3, 'Default_no', 'Account', 'Konto', 1, 0, 0, NULL, 3),
(3, 'Default_no', 'Date1', 'Dato', 1, 0, 0, NULL, 4),
(3, 'Default_no', 'Date2', 'Dato 2', 0, 0, 0, NULL, 5),
(3, 'Default_no', 'Period', 'Periode', 1, 0, 0, NULL, 6),
(3, 'Default_no', 'RefType', 'Referansetype', 1, 0, 0, NULL, 7),
(3, 'Default_no', 'Ref', 'Referanse', 1, 0, 0, NULL, 8),
(3, 'Default_no', 'Text', 'Tekst', 1, 0, 0, NULL, 9),
(3, 'Default_no', 'Amount', 'Beløp', 1, 0, 0, NULL, 10),
(3, 'Default_no', 'Amount2', 'Beløp 2', 0, 0, 0, NULL, 11),
(3, 'Default_no', 'Notes', 'Notater', 1, 1, 0, NULL, 12),
(3, 'Default_no', 'Extra1', 'Ekstra 1', 0, 0, 0, NULL, 13),
(3, 'Default_no', 'Extra2', 'Ekstra 2', 0, 0, 0, NULL, 14),
(3, 'Default_no', 'Extra3', 'Ekstra 3', 0, 0, 0, NULL, 15),
(3, 'Default_no', 'Extra4', 'Ekstra 4', 0, 0, 0, NULL, 16),
(3, 'Default_no', 'Extra5', 'Ekstra 5', 0, 0, 0, NULL, 17),
(3, 'Default_no', 'Extra6', 'Ekstra 6', 0, 0, 0, NULL, 18),
(3, 'Default_no', 'Extra7', 'Ekstra 7', 0, 0, 0, NULL, 19),
(3, 'Default_no', 'Extra8', 'Ekstra 8', 0, 0, 0, NULL, 20),
(3, 'Default_no', 'Extra9', 'Ekstra 9', 0, 0, 0, NULL, 21),
(3, 'Default_no', 'Extra10', 'Ekstra 10', 0, 0, 0, NULL, 22),
(3, 'Default_no', 'Extra11', 'Ekstra 11', 0, 0, 0, NULL, 23),
(3, 'Default_no', 'Extra12', 'Ekstra 12', 0, 0, 0, NULL, 24),
(3, 'Default_no', 'Extra13', 'Ekstra 13', 0, 0, 0, NULL, 25),
(3, 'Default_no', 'Extra14', 'Ekstra 14', 0, 0, 0, NULL, 26),
(3, 'Default_no', 'Extra15', 'Ekstra 15', 0, 0, 0, NULL, 27),
(3, 'Default_no', 'Extra16', 'Ekstra 16', 0, 0, 0, NULL, 28),
(3, 'Default_no', 'Extra17', 'Ekstra 17', 0, 0, 0, NULL, 29),
(3, 'Default_no', 'Extra18', 'Ekstra 18', 0, 0, 0, NULL, 30),
(3, 'Default_no', 'Extra19', 'Ekstra 19', 0, 0, 0, NULL, 31),
(3, 'Default_no', 'Extra20', 'Ekstra 20', 0, 0, 0, NULL, 32),
(3, 'Default_no', 'Extra21', 'Ekstra 21', 0, 0, 0, NULL, 33),
(3, 'Default_no', 'Extra22', 'Ekstra 22', 0, 0, 0, NULL, 34),
(3, 'Default_no', 'Extra23', 'Ekstra 23', 0, 0, 0, NULL, 35),
(3, 'Default_no', 'Extra24', 'Ekstra 24', 0, 0, 0, NULL, 36),
(3, 'Default_no', 'Extra25', 'Ekstra 25', 0, 0, 0, NULL, 37),
(3, 'Default_no', 'Extra26', 'Ekstra 26', 0, 0, 0, NULL, 38),
(3, 'Default_no', 'Extra27', 'Ekstra 27', 0, 0, 0, NULL, 39),
(3, 'Default_no', 'Extra28', 'Ekstra 28', 0, 0, 0, NULL, 40),
(3, 'Default_no', 'Extra29', 'Ekstra 29', 0, 0, 0, NULL, 41),
(3, 'Default_no', 'Extra30', 'Ekstra 30', 0, 0, 0, NULL, 42),
(3, 'Default_no', 'ReconID', 'Avstemmings-ID', 1, 0, 0, NULL, 43),
(3, 'Default_no', 'ReconDate', 'Avstemmingsdato', 1, 0, 0, NULL, 44),
(3, 'Default_no', 'UserName', 'Avstemt av', 1, 0, 0, NULL, 45);
GO
