-- Regenerate (in src/data): rm -f AccessManager_ac && sqlite3 AccessManager_ac < AccessManager_ac.sql
--
-- The activation-key file (SQL Server Compact in the original, SQLite under the
-- System.Data.SqlServerCe stand-in), copied by Default.aspx to the common folder and read by
-- LicenseClass. It ships empty: no activation, demo or RFID key. A key is entered on
-- Account/LicenseKey.aspx or SystemUpdate.aspx.
CREATE TABLE access_license_key (
    id int NOT NULL PRIMARY KEY,
    value nvarchar(500) NULL,
    descriptions nvarchar(100) NULL);
