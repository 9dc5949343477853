CREATE TABLE [Lookup].[tblContactUsType]
(
    [contactUsTypeID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblContactUsType] ([title]) VALUES
       (N'Feedback'),
       (N'Query'),
       (N'Complaint')
GO
