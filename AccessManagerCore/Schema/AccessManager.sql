-- The access-control database (SQLite). nHibernateSession creates a missing database file from
-- this script. The access_* tables hold what the NHibernate mappings (Mappings/*.hbm.xml) store;
-- the reports' and the time-attendance pages' own SQL reads some of them by the same names, and
-- the timeatt_* and report tables at the end are used by that SQL only.

-- Users ----------------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_user (
    User_UID        INTEGER NOT NULL PRIMARY KEY,
    User_ID         NVARCHAR(50) NOT NULL UNIQUE,
    User_FirstName  NVARCHAR(100),
    User_LastName   NVARCHAR(100),
    User_OtherName  NVARCHAR(100),
    User_Password   NVARCHAR(50),
    User_CardSN     NVARCHAR(50),
    User_AdminLevel NVARCHAR(50),
    User_FP_Lvl     INTEGER,
    User_FpGroupID  INTEGER,
    User_Message    NVARCHAR(255),
    User_Expirydate DATETIME,
    User_active     INTEGER,
    User_autoMatch  INTEGER,
    User_useFP      INTEGER,
    User_usePass    INTEGER,
    User_useCard    INTEGER,
    USER_FPSIZE     INTEGER DEFAULT 0,
    User_Photo      BLOB
);

CREATE TABLE IF NOT EXISTS access_user_dept (
    ID      INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID NVARCHAR(50) NOT NULL,
    Dept_ID INTEGER
);
CREATE INDEX IF NOT EXISTS IX_access_user_dept_User ON access_user_dept (User_ID);

CREATE TABLE IF NOT EXISTS access_user_group (
    ID       INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID  NVARCHAR(50) NOT NULL,
    Group_ID INTEGER
);
CREATE INDEX IF NOT EXISTS IX_access_user_group_User ON access_user_group (User_ID);

CREATE TABLE IF NOT EXISTS access_user_fp (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID     NVARCHAR(50),
    FP_Type     NVARCHAR(10),
    FP_Template BLOB
);
CREATE INDEX IF NOT EXISTS IX_access_user_fp_User ON access_user_fp (User_ID);

CREATE TABLE IF NOT EXISTS access_user_sms_email (
    ID           INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID      NVARCHAR(50) UNIQUE,
    User_Hp      NVARCHAR(50),
    User_Email   NVARCHAR(100),
    User_Message NVARCHAR(255),
    Use_SMS      BIT,
    Use_Email    BIT,
    Use_LCD      BIT
);

CREATE TABLE IF NOT EXISTS access_user_emp (
    User_UID       INTEGER NOT NULL PRIMARY KEY,
    EmpNo          NVARCHAR(50),
    Emp_Addr1      NVARCHAR(255),
    Emp_Addr2      NVARCHAR(255),
    Emp_City       NVARCHAR(100),
    Emp_Postcode   NVARCHAR(20),
    Emp_Country    NVARCHAR(100),
    Emp_Contact1   NVARCHAR(50),
    Emp_Contact2   NVARCHAR(50),
    Emp_Email      NVARCHAR(100),
    Emp_DOB        DATETIME,
    Emp_VisaNo     NVARCHAR(50),
    Emp_VisaExpire DATETIME,
    Emp_Remarks    NVARCHAR(255)
);

-- Departments and access groups -----------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_department (
    DepartmentID   INTEGER NOT NULL PRIMARY KEY,
    DepartmentName NVARCHAR(100),
    DepartmentDesc NVARCHAR(255)
);

CREATE TABLE IF NOT EXISTS access_group (
    GroupID      INTEGER NOT NULL PRIMARY KEY,
    GroupName    NVARCHAR(100),
    DepartmentID INTEGER
);

CREATE TABLE IF NOT EXISTS access_group_rights (
    ID              INTEGER PRIMARY KEY AUTOINCREMENT,
    AccessID        INTEGER,
    AccessRightName NVARCHAR(100),
    GroupID         INTEGER,
    TerminalSN      NVARCHAR(50),
    WeekDay         NVARCHAR(20),
    TimePattern     NVARCHAR(48),
    QuickAccess     BIT
);

-- Terminals --------------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_terminal (
    TerminalID       NVARCHAR(50) NOT NULL PRIMARY KEY,
    TerminalSN       NVARCHAR(50),
    TerminalName     NVARCHAR(100),
    TerminalIP       NVARCHAR(50),
    TerminalGroup    NVARCHAR(50),
    TerminalGroupID  INTEGER,
    TerminalType     NVARCHAR(50),
    TerminalModel    NVARCHAR(50),
    RegisteredUser   INTEGER,
    MaxUser          INTEGER,
    MaxAutomatchUser INTEGER,
    Description      NVARCHAR(255),
    FirmwareVersion  NVARCHAR(50),
    FAMVersion       NVARCHAR(50),
    DMode            NVARCHAR(20),
    Timezone         NVARCHAR(100),
    CurrentStatus    NVARCHAR(20),
    RegStatus        NVARCHAR(20),
    Last_Update      DATETIME
);

CREATE TABLE IF NOT EXISTS access_terminal_user (
    UID        INTEGER PRIMARY KEY AUTOINCREMENT,
    User_UID   INTEGER,
    TerminalID NVARCHAR(50),
    User_ID    NVARCHAR(50)
);

CREATE TABLE IF NOT EXISTS access_terminal_settings (
    Terminal_GroupID  INTEGER PRIMARY KEY AUTOINCREMENT,
    Terminal_Group    NVARCHAR(50),
    APB_Method        INTEGER,
    APB_Level         NVARCHAR(20),
    Timezone          NVARCHAR(100),
    SNTP_Enable       INTEGER,
    SNTP_Server       NVARCHAR(100),
    Magic_Str         NVARCHAR(50),
    Agent_Server_Type INTEGER,
    Agent_Server_IP   NVARCHAR(50),
    Agent_Port        INTEGER,
    Agent_End_Point   NVARCHAR(255),
    Access_Server_IP  NVARCHAR(50)
);

CREATE TABLE IF NOT EXISTS access_terminal_dept (
    TerminalDeptID INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID     NVARCHAR(50),
    DepartmentID   INTEGER
);

CREATE TABLE IF NOT EXISTS access_trigger_term (
    ID            INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID    NVARCHAR(50),
    TriggerID     INTEGER,
    TriggerName   NVARCHAR(50),
    TriggerStatus INTEGER,
    Event         INTEGER
);

CREATE TABLE IF NOT EXISTS access_trigger_term_schedule (
    ID            INTEGER PRIMARY KEY AUTOINCREMENT,
    TriggerTermID INTEGER NOT NULL,
    WeekDay       NVARCHAR(20),
    TimePattern   NVARCHAR(48)
);

-- Events and anti-passback -------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_event_logs (
    ID              INTEGER PRIMARY KEY AUTOINCREMENT,
    USERID          NVARCHAR(50),
    EVENTID         NVARCHAR(50),
    TERMINALSN      NVARCHAR(50),
    TERMINALIP      NVARCHAR(50),
    TIMESTAMPS      DATETIME,
    LOCALTIMESTAMP  DATETIME,
    ACCESSMETHOD    NVARCHAR(20),
    REMARKS         NVARCHAR(255),
    DEPARTMENT      NVARCHAR(255),
    PHOTO           BLOB,
    PHOTOSIZE       INTEGER,
    RECLOGTIMESTAMP DATETIME,
    RECLOGFROMIP    NVARCHAR(50),
    CUSTOMFIELD1    NVARCHAR(255)
);
CREATE INDEX IF NOT EXISTS IX_access_event_logs_Local ON access_event_logs (LOCALTIMESTAMP);

CREATE TABLE IF NOT EXISTS access_apb_status (
    User_UID       INTEGER NOT NULL PRIMARY KEY,
    User_ID        NVARCHAR(50),
    APB_Type       INTEGER,
    APB_EventID    INTEGER,
    APB_GroupID    INTEGER,
    APB_TerminalSN NVARCHAR(50),
    APB_Timestamp  DATETIME,
    Lunch_IN       DATETIME,
    Lunch_OUT      DATETIME,
    Reset_Enable   BIT,
    Reset_Time     DATETIME,
    Remarks        NVARCHAR(255)
);

CREATE TABLE IF NOT EXISTS access_apb_config (
    ID                  INTEGER PRIMARY KEY AUTOINCREMENT,
    APB_Type            INTEGER,
    APB_LunchIN         DATETIME,
    APB_LunchOUT        DATETIME,
    APB_AutoResetEnable BIT,
    APB_AutoResetTime   DATETIME
);

-- Holidays and schedules -----------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_holiday (
    holidayID    INTEGER NOT NULL PRIMARY KEY,
    iday         INTEGER,
    imonth       INTEGER,
    iyear        INTEGER,
    descriptions NVARCHAR(100)
);

CREATE TABLE IF NOT EXISTS access_bell_schedule (
    BellSchedID INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID  NVARCHAR(50),
    BellDay     INTEGER,
    BellTime    INTEGER,
    Duration    INTEGER,
    UseBell     BIT,
    UseBuzzer   BIT
);

CREATE TABLE IF NOT EXISTS access_door_schedule (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID  NVARCHAR(50),
    DoorSession INTEGER,
    DoorStatus  NVARCHAR(10)
);

-- Terminal sync queue ----------------------------------------------------------------------------------

CREATE TABLE IF NOT EXISTS access_sync_terminal (
    ID         INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID NVARCHAR(50),
    SyncType   INTEGER,
    SyncTime   DATETIME
);

CREATE TABLE IF NOT EXISTS access_sync_user (
    ID         INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID NVARCHAR(50),
    User_ID    NVARCHAR(50),
    Status     NVARCHAR(10)
);

CREATE TABLE IF NOT EXISTS access_sync_department (
    ID           INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID   NVARCHAR(50),
    DepartmentID INTEGER,
    Status       NVARCHAR(10)
);

CREATE TABLE IF NOT EXISTS access_sync_holiday (
    ID         INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID NVARCHAR(50),
    holidayID  INTEGER,
    Status     NVARCHAR(10)
);

CREATE TABLE IF NOT EXISTS access_sync_trigger (
    ID         INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID NVARCHAR(50),
    TriggerID  INTEGER,
    Status     NVARCHAR(10)
);

CREATE TABLE IF NOT EXISTS access_sync_db (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    TerminalID  NVARCHAR(50),
    SyncType    INTEGER,
    SyncPackage BLOB
);

-- System ---------------------------------------------------------------------------------------------

-- id: 2 automatic terminal sync, 3 SMS, 4 e-mail, 5 maintenance mode (ConfigType).
CREATE TABLE IF NOT EXISTS access_config (
    id           INTEGER NOT NULL PRIMARY KEY,
    value        INTEGER,
    descriptions NVARCHAR(255)
);
INSERT OR IGNORE INTO access_config (id, value, descriptions) VALUES (2, 1, 'AutoSync');
INSERT OR IGNORE INTO access_config (id, value, descriptions) VALUES (5, 0, 'Maintenance');

CREATE TABLE IF NOT EXISTS access_locale (
    ID        INTEGER PRIMARY KEY AUTOINCREMENT,
    LoginUser NVARCHAR(50),
    Password  NVARCHAR(50),
    Culture   NVARCHAR(20)
);

CREATE TABLE IF NOT EXISTS access_session (
    ID             INTEGER NOT NULL PRIMARY KEY,
    Host           NVARCHAR(50),
    UserID         NVARCHAR(50),
    AdminLevel     NVARCHAR(50),
    LastSession    DATETIME,
    SessionTimeout INTEGER
);

-- Time attendance: shifts (timeatt_shifts and timeatt_shifts_round are also mapped) ------------------

CREATE TABLE IF NOT EXISTS timeatt_shifts (
    Shift_ID     INTEGER PRIMARY KEY AUTOINCREMENT,
    Shift_Name   NVARCHAR(100),
    Shift_Desc   NVARCHAR(255),
    Shift_Start  DATETIME,
    Shift_End    DATETIME,
    Shift_Mon    BIT,
    Shift_Tue    BIT,
    Shift_Wed    BIT,
    Shift_Thur   BIT,
    Shift_Fri    BIT,
    Shift_Sat    BIT,
    Shift_Sun    BIT,
    Shift_Hol    BIT,
    Start_Grace  INTEGER,
    End_Grace    INTEGER,
    Break_Enable BIT,
    Break_Start  DATETIME,
    Break_End    DATETIME,
    Break_Amount INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_shifts_round (
    ID           INTEGER PRIMARY KEY AUTOINCREMENT,
    Round_ID     INTEGER,
    Shift_ID     INTEGER,
    Round_FromDT DATETIME,
    Round_ToDT   DATETIME,
    Mid_Point    INTEGER,
    Round_Type   INTEGER,
    Round_Amount INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_shifts_break (
    Shift_ID      INTEGER,
    Break_StartDT DATETIME,
    Break_EndDT   DATETIME,
    Break_Length  INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_shifts_rate (
    SID             INTEGER PRIMARY KEY AUTOINCREMENT,
    Shift_ID        INTEGER,
    Rate_Type_ID    INTEGER,
    Rate_Type       NVARCHAR(50),
    Order_Sh_Day_ID NVARCHAR(10),
    RateCategory    INTEGER,
    Shift_Rate      DECIMAL(18,2),
    Duration        INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_shift_users (
    ID        INTEGER PRIMARY KEY AUTOINCREMENT,
    Shift_ID  INTEGER,
    User_ID   NVARCHAR(50),
    Parent_ID INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_misctype (
    Misc_ID     NVARCHAR(10),
    Misc_TypeID INTEGER,
    Misc_Type   NVARCHAR(50)
);

-- The shift manager's report (DAO/ShiftReport.hbm.xml; ShiftReportBuilder also creates these).
CREATE TABLE IF NOT EXISTS timeatt_shift_report (
    ID            INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID       NVARCHAR(50),
    Shift_ID      INTEGER,
    Shift_Name    NVARCHAR(100),
    Report_Date   DATETIME,
    Shift_Start   DATETIME,
    Shift_End     DATETIME,
    First_IN      DATETIME,
    Last_OUT      DATETIME,
    Late_Minutes  INTEGER,
    Early_Minutes INTEGER,
    Work_Minutes  INTEGER,
    Status        NVARCHAR(20)
);

CREATE TABLE IF NOT EXISTS timeatt_shift_report_in (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    Report_ID   INTEGER,
    User_ID     NVARCHAR(50),
    Report_Date DATETIME,
    Log_Time    DATETIME,
    TerminalSN  NVARCHAR(50)
);

CREATE TABLE IF NOT EXISTS timeatt_shift_report_out (
    ID          INTEGER PRIMARY KEY AUTOINCREMENT,
    Report_ID   INTEGER,
    User_ID     NVARCHAR(50),
    Report_Date DATETIME,
    Log_Time    DATETIME,
    TerminalSN  NVARCHAR(50)
);

-- Time attendance: employees, groups, types, leave and holidays -----------------------------------------

CREATE TABLE IF NOT EXISTS timeatt_useremp (
    User_ID           NVARCHAR(50) NOT NULL PRIMARY KEY,
    EmpNo             NVARCHAR(50),
    Emp_Annual        INTEGER,
    Emp_Leave_entitle INTEGER,
    Emp_Leave_bal     DECIMAL(18,2),
    EmpGroup_ID       INTEGER,
    Emp_Type          INTEGER,
    Emp_hours_per_day DECIMAL(18,2),
    Emp_rate          DECIMAL(18,2),
    Emp_OT_rate       DECIMAL(18,2),
    Emp_OT_rate_2     DECIMAL(18,2),
    Emp_date_reg      DATETIME,
    Emp_last_Update   DATETIME
);

CREATE TABLE IF NOT EXISTS timeatt_empgroup (
    EmpGroup_ID  INTEGER PRIMARY KEY AUTOINCREMENT,
    Emp_Group    NVARCHAR(100),
    Emp_Grp_Desc NVARCHAR(255)
);

CREATE TABLE IF NOT EXISTS timeatt_empgroup_sch (
    EmpGroup_ID INTEGER,
    Shift_ID    INTEGER
);

CREATE TABLE IF NOT EXISTS timeatt_emptype (
    EmpTypeID   INTEGER PRIMARY KEY AUTOINCREMENT,
    EmpTypeName NVARCHAR(100),
    EmpTypeDesc NVARCHAR(255)
);

CREATE TABLE IF NOT EXISTS timeatt_leaveType (
    Leave_TypeID INTEGER PRIMARY KEY AUTOINCREMENT,
    Leave_Type   NVARCHAR(100),
    Description  NVARCHAR(255)
);

CREATE TABLE IF NOT EXISTS timeatt_empLeave (
    SID        INTEGER PRIMARY KEY AUTOINCREMENT,
    User_ID    NVARCHAR(50),
    Leave_Date DATETIME,
    Leave_Type INTEGER,
    UNIQUE (User_ID, Leave_Date)
);

CREATE TABLE IF NOT EXISTS timeatt_holidays (
    Hol_ID         INTEGER,
    Hol_Date       DATETIME,
    Description    NVARCHAR(255),
    Duration       INTEGER,
    Annual_Holiday BIT,
    Start_Date     DATETIME,
    End_Date       DATETIME
);

-- Report tables (filled by the report procedures, read by the report pages) ---------------------------

CREATE TABLE IF NOT EXISTS timeatt_report_FILO (
    UserID             NVARCHAR(50),
    EmpNo              NVARCHAR(50),
    UserFirstName      NVARCHAR(100),
    EmpTypeID          INTEGER,
    EmpGroupID         INTEGER,
    ShiftID            INTEGER,
    ShiftStartDateTime DATETIME
);

CREATE TABLE IF NOT EXISTS timeatt_report_InOutDetail (
    UserID        NVARCHAR(50),
    EmpNo         NVARCHAR(50),
    UserFirstName NVARCHAR(100),
    EmpTypeID     INTEGER,
    EmpGroupID    INTEGER,
    TimeIn        DATETIME,
    TimeOut       DATETIME
);

CREATE TABLE IF NOT EXISTS timeatt_report_AbsentPresent (
    UserID        NVARCHAR(50),
    EmpNo         NVARCHAR(50),
    UserFirstName NVARCHAR(100),
    EmpTypeID     INTEGER,
    EmpGroupID    INTEGER,
    ReportDate    DATETIME,
    ReportDay     NVARCHAR(20),
    Status        NVARCHAR(50)
);

CREATE TABLE IF NOT EXISTS access_report_rollcall (
    UserID         NVARCHAR(50),
    EventID        NVARCHAR(50),
    LocalTimestamp DATETIME
);
