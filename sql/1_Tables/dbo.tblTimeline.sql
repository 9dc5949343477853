CREATE TABLE [dbo].[tblTimeline]
(
    [timelineID] int IDENTITY(1,1) PRIMARY KEY,
    [profileID] int NOT NULL,
    [activity] nvarchar(500) NOT NULL,
    [machineSignature] nvarchar(500) NULL,
    [machineIP] nvarchar(50) NULL,
    [dateCreated] datetime NOT NULL DEFAULT GETDATE()
)
GO
