USE [Logging]
GO
CREATE TABLE [dbo].[Log] (
    [Id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [DateTime] DATETIME2 NOT NULL,
    [Level] NVARCHAR(10) NOT NULL,
    [LoggerName] NVARCHAR(255) NULL,
    [Message] NVARCHAR(MAX) NULL,
    [EventId] INT NULL,
    [ApplicationName] NVARCHAR(255) NULL,
    [ApplicationId] UNIQUEIDENTIFIER NULL,
    [CurrentActivityName] NVARCHAR(255) NULL,
    [CurrentActivityId] UNIQUEIDENTIFIER NULL,
    [ParentActivityName] NVARCHAR(255) NULL,
    [ParentActivityId] UNIQUEIDENTIFIER NULL,
    [ActivityId] UNIQUEIDENTIFIER NULL,
    [MachineName] NVARCHAR(255) NULL,
    [AppDomainName] NVARCHAR(255) NULL,
    [ProcessId] NVARCHAR(20) NULL,
    [ProcessName] NVARCHAR(255) NULL,
    [ManagedThreadId] NVARCHAR(20) NULL,
    [ManagedThreadName] NVARCHAR(255) NULL,
    [Win32ThreadId] NVARCHAR(20) NULL,
    [PrincipalName] NVARCHAR(255) NULL,
    [WindowsIdentityName] NVARCHAR(255) NULL,
    [ExceptionString] NVARCHAR(MAX) NULL,
    [Properties] NVARCHAR(MAX) NULL
)
GO
