CREATE TABLE [Lookup].[tblContactUsStatus]
(
    [contactUsStatusID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblContactUsStatus] ([title]) VALUES
       (N'New'),
       (N'In Progress'),
       (N'Replied'),
       (N'Closed')
GO
