-- Regenerate (in src/data): rm -f AccessManager_Log && sqlite3 AccessManager_Log < AccessManager_Log.sql
--
-- The audit log (SQL Server Compact in the original, SQLite under the System.Data.SqlServerCe
-- stand-in). Default.aspx copies it to the common folder (CommonApplicationData\Belsanix\
-- AccessManager); AppLogClass.WriteLog appends to it and AuditLogViewer.aspx reads it. Level holds
-- the LogLevel number, Timestamp the server's local time.
CREATE TABLE app_log (
    LogID INTEGER PRIMARY KEY AUTOINCREMENT,
    Title nvarchar(100) NULL,
    Level int NULL,
    Login nvarchar(50) NULL,
    Message nvarchar(255) NULL,
    Timestamp datetime NULL);
CREATE INDEX app_log_Timestamp ON app_log (Timestamp);
