CREATE TABLE [Lookup].[tblGender]
(
    [genderID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblGender] ([title]) VALUES
       (N'Male'),
       (N'Female')
GO
