CREATE TABLE [Lookup].[tblNotificationGroup]
(
    [notificationGroupID] int PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblNotificationGroup] ([notificationGroupID], [title]) VALUES (1, N'Everyone');
INSERT INTO [Lookup].[tblNotificationGroup] ([notificationGroupID], [title]) VALUES (2, N'Buyers');
INSERT INTO [Lookup].[tblNotificationGroup] ([notificationGroupID], [title]) VALUES (3, N'Sellers');
