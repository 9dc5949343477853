CREATE TABLE [Lookup].[tblRole]
(
    [roleID] int IDENTITY(1,1) PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblRole] ([title]) VALUES
       (N'Admin'),
       (N'Buyer'),
       (N'Seller')
GO
