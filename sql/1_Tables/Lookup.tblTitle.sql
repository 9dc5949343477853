CREATE TABLE [Lookup].[tblTitle]
(
    [titleID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblTitle] ([title]) VALUES
       (N'Mr'),
       (N'Mrs'),
       (N'Miss'),
       (N'Ms'),
       (N'Dr')
GO
