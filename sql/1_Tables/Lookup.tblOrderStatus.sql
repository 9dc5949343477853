CREATE TABLE [Lookup].[tblOrderStatus]
(
    [orderStatusID] int PRIMARY KEY,
    [status] nvarchar(50) NOT NULL,
    [isDeleted] bit NOT NULL DEFAULT 0
)
GO
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (1, N'Pending');
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (2, N'Accepted');
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (3, N'Preparing');
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (4, N'Ready');
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (5, N'Delivered');
INSERT INTO [Lookup].[tblOrderStatus] ([orderStatusID], [status]) VALUES (6, N'Cancelled');
