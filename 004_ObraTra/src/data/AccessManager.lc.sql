-- Regenerate (in src/data): rm -f AccessManager.lc && sqlite3 AccessManager.lc < AccessManager.lc.sql
--
-- The licence file (SQL Server Compact in the original, SQLite under the System.Data.SqlServerCe
-- stand-in), copied by Default.aspx to the common folder and read by LicenseClass. It ships with
-- its tables only: no licensed application, terminal or update row. A licence file comes from the
-- vendor and is loaded through SystemUpdate.aspx.
CREATE TABLE access_application (
    ApplicationID int NOT NULL PRIMARY KEY,
    ApplicationName nvarchar(150) NULL,
    Enabled int NOT NULL DEFAULT 0);
CREATE TABLE access_terminal (
    TerminalSN nvarchar(100) NOT NULL PRIMARY KEY,
    DateCreated datetime NULL);
CREATE TABLE access_update_log (
    UpdateID INTEGER PRIMARY KEY AUTOINCREMENT,
    UpdateBy nvarchar(250) NULL,
    Timestamp datetime NULL);
