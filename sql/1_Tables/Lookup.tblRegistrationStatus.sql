CREATE TABLE [Lookup].[tblRegistrationStatus]
(
    [registrationStatusID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblRegistrationStatus] ([title]) VALUES
       (N'Pending'),
       (N'Approved'),
       (N'Rejected')
GO
