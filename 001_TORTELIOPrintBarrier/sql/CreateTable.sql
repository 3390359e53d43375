-- Print management tables. Run by CAccessDB.CreateDB as one command inside one transaction:
-- existing procedures, the trigger and tables are dropped first, so "create new tables" starts
-- from empty tables (the connect wizard warns that the existing tables are discarded).

IF OBJECT_ID(N'[dbo].[prdDeleteGroup]') IS NOT NULL
	DROP PROCEDURE [dbo].[prdDeleteGroup];
IF OBJECT_ID(N'[dbo].[prdDeleteGroup_SubManagerBak]') IS NOT NULL
	DROP PROCEDURE [dbo].[prdDeleteGroup_SubManagerBak];
IF OBJECT_ID(N'[dbo].[prdDeleteGroup_UserUpd]') IS NOT NULL
	DROP PROCEDURE [dbo].[prdDeleteGroup_UserUpd];
IF OBJECT_ID(N'[dbo].[prdUpdatePrintedData]') IS NOT NULL
	DROP PROCEDURE [dbo].[prdUpdatePrintedData];
IF OBJECT_ID(N'[dbo].[trNextReset_GroupLimit]') IS NOT NULL
	DROP TRIGGER [dbo].[trNextReset_GroupLimit];

IF OBJECT_ID(N'[dbo].[T_SubManager]') IS NOT NULL
	DROP TABLE [dbo].[T_SubManager];
CREATE TABLE [dbo].[T_SubManager] (
	Name varchar(128) NOT NULL,
	ComputerName varchar(128) NOT NULL DEFAULT '',
	IP varchar(15) NOT NULL DEFAULT ''
);

IF OBJECT_ID(N'[dbo].[T_Authority]') IS NOT NULL
	DROP TABLE [dbo].[T_Authority];
CREATE TABLE [dbo].[T_Authority] (
	Name varchar(60) NOT NULL,
	Password varchar(32) NOT NULL DEFAULT '',
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_DomainServerInfo]') IS NOT NULL
	DROP TABLE [dbo].[T_DomainServerInfo];
CREATE TABLE [dbo].[T_DomainServerInfo] (
	Name varchar(128) NOT NULL,
	IP varchar(15) NOT NULL DEFAULT '',
	Account varchar(128) NULL,
	Password varchar(32) NULL,
	UserInputType varchar(1) NOT NULL DEFAULT '1'
);

IF OBJECT_ID(N'[dbo].[T_LogSchedule]') IS NOT NULL
	DROP TABLE [dbo].[T_LogSchedule];
CREATE TABLE [dbo].[T_LogSchedule] (
	Name varchar(60) NOT NULL,
	Flag_All int NOT NULL DEFAULT 1,
	CollectType int NOT NULL DEFAULT 1,
	CollectTime int NOT NULL DEFAULT 0,
	CollectWeek int NOT NULL DEFAULT 0,
	CollectDay int NOT NULL DEFAULT 1
);

IF OBJECT_ID(N'[dbo].[T_LogScheduleOther]') IS NOT NULL
	DROP TABLE [dbo].[T_LogScheduleOther];
CREATE TABLE [dbo].[T_LogScheduleOther] (
	Name varchar(60) NOT NULL,
	LogSubManager varchar(128) NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_Option]') IS NOT NULL
	DROP TABLE [dbo].[T_Option];
CREATE TABLE [dbo].[T_Option] (
	Flag_UserAdd tinyint NOT NULL DEFAULT 1,
	Flag_LogInCheck smallint NOT NULL DEFAULT 1,
	[Key] varchar(255) NOT NULL DEFAULT '',
	Flag_ReportSchedule int NOT NULL DEFAULT 1,
	Flag_LogScheduleUse smallint NOT NULL DEFAULT 1,
	Flag_DomainUserAdd tinyint NOT NULL DEFAULT 2
);

IF OBJECT_ID(N'[dbo].[T_OptionOther]') IS NOT NULL
	DROP TABLE [dbo].[T_OptionOther];
CREATE TABLE [dbo].[T_OptionOther] (
	PageType smallint NOT NULL,
	PageCost decimal(19, 4) NOT NULL DEFAULT 0,
	PageSize smallint NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_History]') IS NOT NULL
	DROP TABLE [dbo].[T_History];
CREATE TABLE [dbo].[T_History] (
	Type int NOT NULL,
	Content varchar(255) NULL
);

IF OBJECT_ID(N'[dbo].[T_ReportRule]') IS NOT NULL
	DROP TABLE [dbo].[T_ReportRule];
CREATE TABLE [dbo].[T_ReportRule] (
	Name varchar(60) NOT NULL,
	ObjectType tinyint NOT NULL,
	TermType tinyint NULL,
	GraphType tinyint NULL,
	RuleType tinyint NOT NULL,
	RuleData tinyint NULL,
	BeginDate datetime NULL,
	EndDate datetime NULL
);

IF OBJECT_ID(N'[dbo].[T_ReportRuleOther]') IS NOT NULL
	DROP TABLE [dbo].[T_ReportRuleOther];
CREATE TABLE [dbo].[T_ReportRuleOther] (
	Name varchar(60) NOT NULL,
	BelongObject varchar(255) NULL,
	Data varchar(255) NULL
);

IF OBJECT_ID(N'[dbo].[T_LogAutoDel]') IS NOT NULL
	DROP TABLE [dbo].[T_LogAutoDel];
CREATE TABLE [dbo].[T_LogAutoDel] (
	Flag_AutoDel smallint NOT NULL DEFAULT 2,
	KeepMonth int NOT NULL DEFAULT 12
);

IF OBJECT_ID(N'[dbo].[T_Account]') IS NOT NULL
	DROP TABLE [dbo].[T_Account];
CREATE TABLE [dbo].[T_Account] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Name varchar(256) NULL,
	CompanyName varchar(256) NULL DEFAULT '',
	PostName varchar(256) NULL DEFAULT '',
	Type smallint NOT NULL DEFAULT 0,
	Flag_Del smallint NOT NULL DEFAULT 0,
	Flag_Do smallint NOT NULL DEFAULT 0,
	Pages_Clr int NOT NULL DEFAULT 0,
	Pages_Mono int NOT NULL DEFAULT 0,
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_Group]') IS NOT NULL
	DROP TABLE [dbo].[T_Group];
CREATE TABLE [dbo].[T_Group] (
	ID int NOT NULL PRIMARY KEY,
	GroupName varchar(128) NOT NULL,
	Parent int NOT NULL DEFAULT 0,
	Type smallint NOT NULL DEFAULT 2,
	ReportID varchar(600) NOT NULL,
	AD varchar(128) NULL,
	SubManager varchar(128) NULL,
	SubManagerBak varchar(128) NULL,
	GroupID_Limit int NULL DEFAULT 0,
	Flag_Del smallint NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_Limit]') IS NOT NULL
	DROP TABLE [dbo].[T_Limit];
CREATE TABLE [dbo].[T_Limit] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Flag_Limit tinyint NOT NULL DEFAULT 2,
	Pages_Clr int NOT NULL DEFAULT 20,
	Pages_Mono int NOT NULL DEFAULT 20,
	Pages_File int NOT NULL DEFAULT 20,
	Flag_Print tinyint NOT NULL DEFAULT 1,
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_LimitOther]') IS NOT NULL
	DROP TABLE [dbo].[T_LimitOther];
CREATE TABLE [dbo].[T_LimitOther] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL,
	Keyword varchar(255) NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_JobTitle]') IS NOT NULL
	DROP TABLE [dbo].[T_JobTitle];
CREATE TABLE [dbo].[T_JobTitle] (
	JobTitle_No int NOT NULL,
	JobTitle varchar(255) NULL
);

IF OBJECT_ID(N'[dbo].[T_PrintLog]') IS NOT NULL
	DROP TABLE [dbo].[T_PrintLog];
CREATE TABLE [dbo].[T_PrintLog] (
	ID bigint IDENTITY(1, 1) NOT NULL PRIMARY KEY,
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	PrintDateTime datetime NOT NULL,
	InputDateTime datetime NOT NULL,
	JobTitle varchar(255) NULL,
	JobTitle_No int NULL,
	JobTitlePlural smallint NOT NULL DEFAULT 0,
	AllPages int NOT NULL DEFAULT 0,
	Pages int NOT NULL DEFAULT 0,
	OutPages int NOT NULL DEFAULT 0,
	Duplex smallint NOT NULL DEFAULT 0,
	Printer varchar(255) NOT NULL,
	PrinterDriver varchar(255) NULL,
	PrinterPort varchar(255) NULL,
	ComputerName varchar(128) NULL,
	IP varchar(15) NULL,
	MAC varchar(17) NULL,
	CompanyName varchar(256) NULL,
	PostName varchar(256) NULL,
	Flag_Stamp_Off smallint NOT NULL DEFAULT 0,
	Flag_PrintBarrier smallint NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_GroupLimit]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupLimit];
CREATE TABLE [dbo].[T_GroupLimit] (
	ID int NOT NULL,
	Flag_Limit tinyint NOT NULL DEFAULT 2,
	Group_Flag_Limit tinyint NOT NULL DEFAULT 2,
	Group_Pages_Clr int NOT NULL DEFAULT 20,
	Group_Pages_Mono int NOT NULL DEFAULT 100,
	Account_Flag_Limit tinyint NOT NULL DEFAULT 2,
	Account_Pages_Clr int NOT NULL DEFAULT 20,
	Account_Pages_Mono int NOT NULL DEFAULT 100,
	Pages_File int NOT NULL DEFAULT 10,
	Flag_Print tinyint NOT NULL DEFAULT 1,
	UpdateType tinyint NOT NULL DEFAULT 0,
	Update_Time tinyint NOT NULL DEFAULT 0,
	Update_Week tinyint NOT NULL DEFAULT 0,
	Update_Month tinyint NOT NULL DEFAULT 0,
	Update_Day tinyint NOT NULL DEFAULT 0,
	NextReset_DateTime datetime NULL,
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_GroupLimitOther]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupLimitOther];
CREATE TABLE [dbo].[T_GroupLimitOther] (
	ID int NOT NULL,
	Keyword varchar(255) NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_PrintedData]') IS NOT NULL
	DROP TABLE [dbo].[T_PrintedData];
CREATE TABLE [dbo].[T_PrintedData] (
	PrintDateTime datetime NOT NULL,
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL DEFAULT '',
	SubManager varchar(128) NULL,
	Printer varchar(255) NULL,
	PrinterDriver varchar(255) NULL,
	PrinterPort varchar(255) NULL,
	PageSize smallint NOT NULL DEFAULT 0,
	Color smallint NOT NULL DEFAULT 1,
	Pages int NOT NULL DEFAULT 0,
	AllPages int NOT NULL DEFAULT 0,
	OutPages int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_DM_Account]') IS NOT NULL
	DROP TABLE [dbo].[T_DM_Account];
CREATE TABLE [dbo].[T_DM_Account] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Name varchar(256) NULL,
	CompanyName varchar(256) NOT NULL DEFAULT '',
	PostName varchar(256) NOT NULL DEFAULT '',
	Flag_Do smallint NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_DM_Group]') IS NOT NULL
	DROP TABLE [dbo].[T_DM_Group];
CREATE TABLE [dbo].[T_DM_Group] (
	ID int NOT NULL,
	GroupName varchar(128) NOT NULL,
	Parent int NOT NULL DEFAULT 0,
	AD varchar(128) NOT NULL,
	Flag_Do smallint NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_Group_Relation]') IS NOT NULL
	DROP TABLE [dbo].[T_Group_Relation];
CREATE TABLE [dbo].[T_Group_Relation] (
	AD varchar(128) NOT NULL,
	ID int NOT NULL,
	New_ID int NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_OptionPrinter]') IS NOT NULL
	DROP TABLE [dbo].[T_OptionPrinter];
CREATE TABLE [dbo].[T_OptionPrinter] (
	PrinterDriverName varchar(255) NOT NULL,
	IsDefault smallint NOT NULL DEFAULT 1
);

IF OBJECT_ID(N'[dbo].[T_PageTrace]') IS NOT NULL
	DROP TABLE [dbo].[T_PageTrace];
CREATE TABLE [dbo].[T_PageTrace] (
	Account varchar(128) NOT NULL,
	GroupID int NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Flag_Head_ExistOrNot smallint NOT NULL DEFAULT 0,
	Head_Left_Char varchar(255) NOT NULL DEFAULT '',
	Head_Center_Char varchar(255) NOT NULL DEFAULT '',
	Head_Right_Char varchar(255) NOT NULL DEFAULT '',
	Head_Foot_Font_Name varchar(64) NOT NULL DEFAULT '',
	Head_Foot_Font_Style int NOT NULL DEFAULT 0,
	Head_Foot_Font_Size int NOT NULL DEFAULT 10,
	Head_Foot_Font_CharSet int NOT NULL DEFAULT 128,
	Foot_Left_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Center_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Right_Char varchar(255) NOT NULL DEFAULT '',
	Flag_Stamp_ExistOrNot smallint NOT NULL DEFAULT 0,
	Stamp_Char varchar(255) NOT NULL DEFAULT '',
	Stamp_Angle int NOT NULL DEFAULT 30,
	Stamp_Position int NOT NULL DEFAULT 0,
	Stamp_Transparency int NOT NULL DEFAULT 70,
	Stamp_Font_Name varchar(64) NOT NULL DEFAULT '',
	Stamp_Font_Style int NOT NULL DEFAULT 0,
	Stamp_Font_Size int NOT NULL DEFAULT 48,
	Stamp_Font_CharSet int NOT NULL DEFAULT 128,
	Stamp_Color_R int NOT NULL DEFAULT 0,
	Stamp_Color_G int NOT NULL DEFAULT 0,
	Stamp_Color_B int NOT NULL DEFAULT 0,
	Flag_Stop_Trace smallint NOT NULL DEFAULT 2,
	Image_Path_ExistOtNot smallint NOT NULL DEFAULT 0,
	Image_Path varchar(259) NOT NULL DEFAULT '',
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_PageGroupTrace]') IS NOT NULL
	DROP TABLE [dbo].[T_PageGroupTrace];
CREATE TABLE [dbo].[T_PageGroupTrace] (
	GroupID int NOT NULL,
	Flag_Head_ExistOrNot smallint NOT NULL DEFAULT 0,
	Head_Left_Char varchar(255) NOT NULL DEFAULT '',
	Head_Center_Char varchar(255) NOT NULL DEFAULT '',
	Head_Right_Char varchar(255) NOT NULL DEFAULT '',
	Head_Foot_Font_Name varchar(64) NOT NULL DEFAULT '',
	Head_Foot_Font_Style int NOT NULL DEFAULT 0,
	Head_Foot_Font_Size int NOT NULL DEFAULT 10,
	Head_Foot_Font_CharSet int NOT NULL DEFAULT 128,
	Foot_Left_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Center_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Right_Char varchar(255) NOT NULL DEFAULT '',
	Flag_Stamp_ExistOrNot smallint NOT NULL DEFAULT 0,
	Stamp_Char varchar(255) NOT NULL DEFAULT '',
	Stamp_Angle int NOT NULL DEFAULT 30,
	Stamp_Position int NOT NULL DEFAULT 0,
	Stamp_Transparency int NOT NULL DEFAULT 70,
	Stamp_Font_Name varchar(64) NOT NULL DEFAULT '',
	Stamp_Font_Style int NOT NULL DEFAULT 0,
	Stamp_Font_Size int NOT NULL DEFAULT 48,
	Stamp_Font_CharSet int NOT NULL DEFAULT 128,
	Stamp_Color_R int NOT NULL DEFAULT 0,
	Stamp_Color_G int NOT NULL DEFAULT 0,
	Stamp_Color_B int NOT NULL DEFAULT 0,
	Flag_Stop_Trace smallint NOT NULL DEFAULT 2,
	Image_Path_ExistOtNot smallint NOT NULL DEFAULT 0,
	Image_Path varchar(259) NOT NULL DEFAULT '',
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_HeadFoot]') IS NOT NULL
	DROP TABLE [dbo].[T_HeadFoot];
CREATE TABLE [dbo].[T_HeadFoot] (
	Head_Foot_Name varchar(255) NOT NULL,
	Head_Left_Char varchar(255) NOT NULL DEFAULT '',
	Head_Center_Char varchar(255) NOT NULL DEFAULT '',
	Head_Right_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Left_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Center_Char varchar(255) NOT NULL DEFAULT '',
	Foot_Right_Char varchar(255) NOT NULL DEFAULT '',
	Head_Foot_Font_Name varchar(64) NOT NULL DEFAULT '',
	Head_Foot_Font_Style int NOT NULL DEFAULT 0,
	Head_Foot_Font_Size int NOT NULL DEFAULT 10,
	Head_Foot_Font_CharSet int NOT NULL DEFAULT 128
);

IF OBJECT_ID(N'[dbo].[T_Stamp]') IS NOT NULL
	DROP TABLE [dbo].[T_Stamp];
CREATE TABLE [dbo].[T_Stamp] (
	Stamp_Name varchar(255) NOT NULL,
	Stamp_Char varchar(255) NOT NULL DEFAULT '',
	Stamp_Angle int NOT NULL DEFAULT 30,
	Stamp_Position int NOT NULL DEFAULT 0,
	Stamp_Transparency int NOT NULL DEFAULT 70,
	Stamp_Font_Name varchar(64) NOT NULL DEFAULT '',
	Stamp_Font_Style int NOT NULL DEFAULT 0,
	Stamp_Font_Size int NOT NULL DEFAULT 48,
	Stamp_Font_CharSet int NOT NULL DEFAULT 128,
	Stamp_Color_R int NOT NULL DEFAULT 0,
	Stamp_Color_G int NOT NULL DEFAULT 0,
	Stamp_Color_B int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_GroupRyoutSetting]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupRyoutSetting];
CREATE TABLE [dbo].[T_GroupRyoutSetting] (
	GroupID int NOT NULL,
	Flag_Ryout_ExistOrNot smallint NOT NULL DEFAULT 0,
	DefaultPrinter varchar(255) NOT NULL DEFAULT '',
	PaperSize varchar(255) NOT NULL DEFAULT '',
	RyoutPaperSum int NOT NULL DEFAULT 1,
	RyoutArea int NOT NULL DEFAULT 0,
	RyoutDivide int NOT NULL DEFAULT 3,
	PaperSumChecked smallint NOT NULL DEFAULT 1,
	PaperSum int NOT NULL DEFAULT 1,
	JobRepeat smallint NOT NULL DEFAULT 0,
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_RyoutSetting]') IS NOT NULL
	DROP TABLE [dbo].[T_RyoutSetting];
CREATE TABLE [dbo].[T_RyoutSetting] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Flag_Ryout_ExistOrNot smallint NOT NULL DEFAULT 0,
	DefaultPrinter varchar(255) NOT NULL DEFAULT '',
	PaperSize varchar(255) NOT NULL DEFAULT '',
	RyoutPaperSum int NOT NULL DEFAULT 1,
	RyoutArea int NOT NULL DEFAULT 0,
	RyoutDivide int NOT NULL DEFAULT 3,
	PaperSumChecked smallint NOT NULL DEFAULT 1,
	PaperSum int NOT NULL DEFAULT 1,
	JobRepeat smallint NOT NULL DEFAULT 0,
	Dtime_Update datetime NULL DEFAULT GETDATE()
);

IF OBJECT_ID(N'[dbo].[T_GroupDocumentSet]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupDocumentSet];
CREATE TABLE [dbo].[T_GroupDocumentSet] (
	GroupID int NOT NULL,
	Document varchar(128) NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_DocumentSet]') IS NOT NULL
	DROP TABLE [dbo].[T_DocumentSet];
CREATE TABLE [dbo].[T_DocumentSet] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Document varchar(128) NOT NULL
);

IF OBJECT_ID(N'[dbo].[T_GroupAllowPrinter]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupAllowPrinter];
CREATE TABLE [dbo].[T_GroupAllowPrinter] (
	GroupID int NOT NULL,
	AllAllowPrint smallint NOT NULL DEFAULT 1,
	AllowCount int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_GroupAllowPrinterSub]') IS NOT NULL
	DROP TABLE [dbo].[T_GroupAllowPrinterSub];
CREATE TABLE [dbo].[T_GroupAllowPrinterSub] (
	GroupID int NOT NULL,
	Printer varchar(255) NOT NULL,
	AllowCount int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_AllowPrinter]') IS NOT NULL
	DROP TABLE [dbo].[T_AllowPrinter];
CREATE TABLE [dbo].[T_AllowPrinter] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	AllAllowPrint smallint NOT NULL DEFAULT 1,
	AllowCount int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_AllowPrinterSub]') IS NOT NULL
	DROP TABLE [dbo].[T_AllowPrinterSub];
CREATE TABLE [dbo].[T_AllowPrinterSub] (
	GroupID int NOT NULL,
	Account varchar(128) NOT NULL,
	Domain varchar(128) NOT NULL DEFAULT '',
	Printer varchar(255) NOT NULL,
	AllowCount int NOT NULL DEFAULT 0
);

IF OBJECT_ID(N'[dbo].[T_ReportSchedule]') IS NOT NULL
	DROP TABLE [dbo].[T_ReportSchedule];
CREATE TABLE [dbo].[T_ReportSchedule] (
	Name varchar(60) NOT NULL,
	CollectType int NOT NULL DEFAULT 1,
	CollectTime int NOT NULL DEFAULT 0,
	CollectWeek int NOT NULL DEFAULT 0,
	CollectDay int NOT NULL DEFAULT 1,
	Mail_SMTP varchar(60) NULL,
	Mail_Port varchar(60) NULL,
	Mail_Address varchar(60) NULL,
	Mail_PWD varchar(60) NULL,
	ReportRule varchar(60) NULL
);

IF OBJECT_ID(N'[dbo].[T_ReportSchedule_Mail]') IS NOT NULL
	DROP TABLE [dbo].[T_ReportSchedule_Mail];
CREATE TABLE [dbo].[T_ReportSchedule_Mail] (
	Name varchar(60) NOT NULL,
	Mail_Address varchar(255) NOT NULL
);
