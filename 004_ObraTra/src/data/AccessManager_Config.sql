-- Regenerate (in src/data): rm -f AccessManager_Config && sqlite3 AccessManager_Config < AccessManager_Config.sql
--
-- The control panel's configuration file (SQL Server Compact in the original, SQLite under the
-- System.Data.SqlServerCe stand-in). Default.aspx copies it to the common folder
-- (CommonApplicationData\Belsanix\AccessManager); ControlClass and AppLogClass read and
-- write it there. Tables and columns are those the code reads and writes.
--
-- Numbers that stand for the code's enums and checks:
--   access_database_setup.ApplicationID  1 = APPLICATON_DATABASE.ACCESSMANAGER, 2 = REPORT
--   access_database_setup.DatabaseType   0 = DATABASE_TYPE.SQLSERVER
--   access_application.ApplicationID     1 = Access Manager (UpdatePermissionDatabaseSchema puts
--                                        its groups under 1), 2 = Report (the report pages accept
--                                        a right only under 2), 3 = Control Panel

-- SQL Server Compact version of this file: 6 is the newest, so Default.aspx runs no upgrade
-- script and AssignPermission does not rebuild the permission tables.
CREATE TABLE access_configuration (
    id int NOT NULL CONSTRAINT access_configuration_PK PRIMARY KEY,
    value int NULL,
    descriptions nvarchar(100) NULL);
INSERT INTO access_configuration VALUES (1, 6, 'DB Version');

-- Operator accounts of the web application. Passwords are compared as stored (plain text, at most
-- 10 characters); Admin = 1 holds every right. The report columns keep each operator's last
-- report settings (ControlClass.SaveRptSetting).
CREATE TABLE access_account (
    AccountID INTEGER PRIMARY KEY AUTOINCREMENT,
    AccountName nvarchar(150) NOT NULL,
    AccountLogin nvarchar(50) NOT NULL UNIQUE,
    AccountPassword nvarchar(150) NOT NULL,
    Admin int NOT NULL DEFAULT 0,
    DepartmentID int NOT NULL DEFAULT -1,
    Activate int NOT NULL DEFAULT 1,
    FILO nvarchar(255) NULL,
    InOutDetail nvarchar(255) NULL,
    AbsentPresent nvarchar(255) NULL,
    Late nvarchar(255) NULL,
    UserStatus nvarchar(255) NULL,
    Fire nvarchar(255) NULL,
    AutoInOut nvarchar(255) NULL);
-- The first administrator: the code expects a login "admin" (Register.aspx refuses to delete it or
-- take its admin flag away), and accounts can only be made by a signed-in operator.
-- Log in as admin / admin and change the password (Control Panel, Change Password).
INSERT INTO access_account (AccountName, AccountLogin, AccountPassword, Admin, DepartmentID, Activate)
    VALUES ('Administrator', 'admin', 'admin', 1, -1, 1);

CREATE TABLE access_application (
    ApplicationID int NOT NULL PRIMARY KEY,
    ApplicationName nvarchar(150) NOT NULL,
    ApplicationOrder int NOT NULL);
INSERT INTO access_application VALUES (1, 'Access Manager', 2);
INSERT INTO access_application VALUES (2, 'Report', 3);
INSERT INTO access_application VALUES (3, 'Control Panel', 1);

-- Group ids 4, 11, 17 and 18 and the group orders are the ones UpdatePermissionDatabaseSchema uses.
CREATE TABLE access_permission_group (
    PermissionGroupID int NOT NULL PRIMARY KEY,
    PermissionGroupName nvarchar(150) NOT NULL,
    ApplicationID int NOT NULL REFERENCES access_application (ApplicationID),
    PermissionGroupOrder int NOT NULL);
INSERT INTO access_permission_group VALUES (1, 'System Accounts', 3, 1);
INSERT INTO access_permission_group VALUES (2, 'System Configuration', 3, 2);
INSERT INTO access_permission_group VALUES (3, 'System Utils', 3, 3);
INSERT INTO access_permission_group VALUES (4, 'User Admin', 1, 1);
INSERT INTO access_permission_group VALUES (5, 'Departments', 1, 2);
INSERT INTO access_permission_group VALUES (6, 'Group & Access Rights', 1, 3);
INSERT INTO access_permission_group VALUES (7, 'Triggers & Holidays', 1, 4);
INSERT INTO access_permission_group VALUES (18, 'Door & Bell Schedule', 1, 5);
INSERT INTO access_permission_group VALUES (8, 'Event Logs', 1, 6);
INSERT INTO access_permission_group VALUES (11, 'Terminals', 1, 7);
INSERT INTO access_permission_group VALUES (16, 'Utilities', 1, 8);
INSERT INTO access_permission_group VALUES (17, 'Basic Reports', 1, 9);
INSERT INTO access_permission_group VALUES (19, 'RFID', 1, 10);
INSERT INTO access_permission_group VALUES (9, 'Employees', 2, 1);
INSERT INTO access_permission_group VALUES (10, 'Employee Group Setup', 2, 2);
INSERT INTO access_permission_group VALUES (12, 'Employee Type Setup', 2, 3);
INSERT INTO access_permission_group VALUES (13, 'Work/Shift Schedules', 2, 4);
INSERT INTO access_permission_group VALUES (14, 'Leave & Holiday', 2, 5);
INSERT INTO access_permission_group VALUES (15, 'Reports', 2, 6);

-- The rights the master pages check by name. PermissionOrder 0 is the group's header row in
-- AssignPermission.aspx.
CREATE TABLE access_permission (
    PermissionID INTEGER PRIMARY KEY AUTOINCREMENT,
    PermissionName nvarchar(150) NOT NULL,
    PermissionOrder int NOT NULL,
    PermissionGroupID int NOT NULL REFERENCES access_permission_group (PermissionGroupID));
INSERT INTO access_permission (PermissionName, PermissionOrder, PermissionGroupID) VALUES
    ('System Accounts', 0, 1),
    ('Register/Edit/Delete Account', 1, 1),
    ('Change Password', 2, 1),
    ('Assign Permission', 3, 1),
    ('Configuration', 0, 2),
    ('Database Configuration', 1, 2),
    ('System Configuration', 2, 2),
    ('Server Setup', 3, 2),
    ('Edit/Delete Server (Suite Only)', 4, 2),
    ('System Utils', 0, 3),
    ('Audit Log', 1, 3),
    ('User Admin', 0, 4),
    ('Add Users', 1, 4),
    ('View/Edit User', 2, 4),
    ('Add/Remove User To Terminal (Suite Only)', 3, 4),
    ('Bulk Changes On Users (Suite Only)', 4, 4),
    ('Departments', 0, 5),
    ('Add/Edit/Delete Department', 1, 5),
    ('Group & Access Rights', 0, 6),
    ('Add/Edit/Delete Access Group', 1, 6),
    ('Add Access Right', 2, 6),
    ('View/Edit Access Right', 3, 6),
    ('Triggers & Holidays', 0, 7),
    ('Edit Triggers', 1, 7),
    ('Trigger Schedule Setup', 2, 7),
    ('Holiday Setup', 3, 7),
    ('Door & Bell Schedule', 0, 18),
    ('Door Open Schedule', 1, 18),
    ('Bell Schedule', 2, 18),
    ('Event Logs', 0, 8),
    ('View Event Logs', 1, 8),
    ('Add Manual Logs', 2, 8),
    ('View/Delete Manual Logs', 3, 8),
    ('Terminals', 0, 11),
    ('View Terminal Lists', 1, 11),
    ('Copy Terminal User (Suite Only)', 2, 11),
    ('Copy Group Access Right (Suite Only)', 3, 11),
    ('Copy Trigger (Suite Only)', 4, 11),
    ('Department Association (Suite Only)', 5, 11),
    ('Utilities', 0, 16),
    ('Data Import', 1, 16),
    ('Data Export', 2, 16),
    ('Reports', 0, 17),
    ('Daily In/Out Report', 1, 17),
    ('Detail Report', 2, 17),
    ('Absent Report', 3, 17),
    ('Late Report', 4, 17),
    ('User Status Report', 5, 17),
    ('Roll Call/ Fire Report', 6, 17),
    ('Auto In/Out Report', 7, 17),
    ('RFID', 0, 19),
    ('Access Point', 1, 19),
    ('Zone', 2, 19),
    ('Tag', 3, 19),
    ('Asset', 4, 19),
    ('User Asset', 5, 19),
    ('Alert Rule', 6, 19),
    ('Alert Panel', 7, 19),
    ('Employees', 0, 9),
    ('Enter Employee Detail', 1, 9),
    ('View/Edit Employee Detail', 2, 9),
    ('Assign Employee/Group Type', 3, 9),
    ('Add Employee Leave', 4, 9),
    ('View/Edit Employee Leave', 5, 9),
    ('Employee Group Setup', 0, 10),
    ('Add/Edit/Delete Group Type', 1, 10),
    ('Employee Type Setup', 0, 12),
    ('Add/Edit/Delete Employee Type', 1, 12),
    ('Work/Shift Schedules', 0, 13),
    ('Create Shift Schedule', 1, 13),
    ('View/Edit Shift Schedule', 2, 13),
    ('Assign Schedules', 3, 13),
    ('Shift Rate Setup', 4, 13),
    ('Leave & Holiday', 0, 14),
    ('Add/Edit/Delete Leave Type', 1, 14),
    ('Add Holidays', 2, 14),
    ('View/Edit Holidays', 3, 14),
    ('Reports', 0, 15),
    ('Daily In/Out Report', 1, 15),
    ('Detail Report', 2, 15),
    ('Attendance Report', 3, 15),
    ('Absent Report', 4, 15),
    ('Late Report', 5, 15);

CREATE TABLE access_account_permission_mapping (
    MappingID INTEGER PRIMARY KEY AUTOINCREMENT,
    AccountID int NOT NULL REFERENCES access_account (AccountID),
    PermissionID int NOT NULL REFERENCES access_permission (PermissionID));

-- Where the access-control and report databases are. Both point at the SQL Server stand-in
-- (stubs/SqlServerStandIn, 127.0.0.1, port 14330 by default): SqlClient takes the port after a
-- comma. The stand-in accepts any user and password.
CREATE TABLE access_database_setup (
    ApplicationID int NOT NULL PRIMARY KEY,
    DatabaseType int NOT NULL,
    DatabaseServer nvarchar(150) NOT NULL,
    DatabaseName nvarchar(150) NOT NULL,
    DatabaseUser nvarchar(150) NOT NULL,
    DatabasePassword nvarchar(150) NOT NULL);
INSERT INTO access_database_setup VALUES (1, 0, '127.0.0.1,14330', 'AccessManager', 'sa', 'standin');
INSERT INTO access_database_setup VALUES (2, 0, '127.0.0.1,14330', 'AccessReport', 'sa', 'standin');

-- Time zones offered for terminal groups: ZoneName is the terminal's (IANA) name, StandardName the
-- Windows one, Description what the lists show.
CREATE TABLE access_timezone (
    ZoneName nvarchar(200) NOT NULL PRIMARY KEY,
    StandardName nvarchar(200) NOT NULL,
    Description nvarchar(200) NOT NULL);
INSERT INTO access_timezone VALUES
    ('Etc/GMT+12', 'Dateline Standard Time', '(UTC-12:00) International Date Line West'),
    ('Etc/GMT+11', 'UTC-11', '(UTC-11:00) Coordinated Universal Time-11'),
    ('Pacific/Honolulu', 'Hawaiian Standard Time', '(UTC-10:00) Hawaii'),
    ('America/Anchorage', 'Alaskan Standard Time', '(UTC-09:00) Alaska'),
    ('America/Los_Angeles', 'Pacific Standard Time', '(UTC-08:00) Pacific Time (US & Canada)'),
    ('America/Denver', 'Mountain Standard Time', '(UTC-07:00) Mountain Time (US & Canada)'),
    ('America/Chicago', 'Central Standard Time', '(UTC-06:00) Central Time (US & Canada)'),
    ('America/New_York', 'Eastern Standard Time', '(UTC-05:00) Eastern Time (US & Canada)'),
    ('America/Halifax', 'Atlantic Standard Time', '(UTC-04:00) Atlantic Time (Canada)'),
    ('America/Sao_Paulo', 'E. South America Standard Time', '(UTC-03:00) Brasilia'),
    ('Etc/GMT+2', 'UTC-02', '(UTC-02:00) Coordinated Universal Time-02'),
    ('Atlantic/Azores', 'Azores Standard Time', '(UTC-01:00) Azores'),
    ('Etc/UTC', 'UTC', '(UTC) Coordinated Universal Time'),
    ('Europe/London', 'GMT Standard Time', '(UTC+00:00) Dublin, Edinburgh, Lisbon, London'),
    ('Europe/Berlin', 'W. Europe Standard Time', '(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna'),
    ('Europe/Warsaw', 'Central European Standard Time', '(UTC+01:00) Sarajevo, Skopje, Warsaw, Zagreb'),
    ('Europe/Bucharest', 'GTB Standard Time', '(UTC+02:00) Athens, Bucharest'),
    ('Africa/Cairo', 'Egypt Standard Time', '(UTC+02:00) Cairo'),
    ('Asia/Riyadh', 'Arab Standard Time', '(UTC+03:00) Kuwait, Riyadh'),
    ('Europe/Moscow', 'Russian Standard Time', '(UTC+03:00) Moscow, St. Petersburg'),
    ('Asia/Dubai', 'Arabian Standard Time', '(UTC+04:00) Abu Dhabi, Muscat'),
    ('Asia/Karachi', 'Pakistan Standard Time', '(UTC+05:00) Islamabad, Karachi'),
    ('Asia/Kolkata', 'India Standard Time', '(UTC+05:30) Chennai, Kolkata, Mumbai, New Delhi'),
    ('Asia/Dhaka', 'Bangladesh Standard Time', '(UTC+06:00) Dhaka'),
    ('Asia/Bangkok', 'SE Asia Standard Time', '(UTC+07:00) Bangkok, Hanoi, Jakarta'),
    ('Asia/Shanghai', 'China Standard Time', '(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi'),
    ('Asia/Singapore', 'Singapore Standard Time', '(UTC+08:00) Kuala Lumpur, Singapore'),
    ('Asia/Taipei', 'Taipei Standard Time', '(UTC+08:00) Taipei'),
    ('Asia/Tokyo', 'Tokyo Standard Time', '(UTC+09:00) Osaka, Sapporo, Tokyo'),
    ('Australia/Adelaide', 'Cen. Australia Standard Time', '(UTC+09:30) Adelaide'),
    ('Australia/Sydney', 'AUS Eastern Standard Time', '(UTC+10:00) Canberra, Melbourne, Sydney'),
    ('Pacific/Guadalcanal', 'Central Pacific Standard Time', '(UTC+11:00) Solomon Is., New Caledonia'),
    ('Pacific/Auckland', 'New Zealand Standard Time', '(UTC+12:00) Auckland, Wellington'),
    ('Pacific/Tongatapu', 'Tonga Standard Time', '(UTC+13:00) Nuku''alofa');
