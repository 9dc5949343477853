CREATE TABLE [Lookup].[tblNotificationType]
(
    [notificationTypeID] int PRIMARY KEY,
    [title] nvarchar(100) NOT NULL
)
GO
INSERT INTO [Lookup].[tblNotificationType] ([notificationTypeID], [title]) VALUES (1, N'Announcement');
INSERT INTO [Lookup].[tblNotificationType] ([notificationTypeID], [title]) VALUES (2, N'New Order');
INSERT INTO [Lookup].[tblNotificationType] ([notificationTypeID], [title]) VALUES (3, N'Order Status');
INSERT INTO [Lookup].[tblNotificationType] ([notificationTypeID], [title]) VALUES (4, N'Offer');
