CREATE TABLE [Lookup].[tblMaritalStatus]
(
    [maritalStatusID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblMaritalStatus] ([title]) VALUES
       (N'Single'),
       (N'Married'),
       (N'Divorced'),
       (N'Widowed')
GO
