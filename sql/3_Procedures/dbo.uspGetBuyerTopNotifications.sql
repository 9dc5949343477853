CREATE PROCEDURE [dbo].[uspGetBuyerTopNotifications]
    @pBuyerID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT TOP 5 noti.[notificationID], ISNULL(noti.[senderID], 0) AS senderID, snd.[firstName] AS Sender, ISNULL(noti.[receiverID], 0) AS receiverID,
           noti.[title], noti.[notice], noti.[notificationType] AS notificationTypeID, typ.[title] AS notificationType,
           ISNULL(noti.[groupID], 0) AS groupID, grp.[title] AS groupTitle, ISNULL(noti.[countryID], 0) AS countryID, cont.[country],
           ISNULL(noti.[cityID], 0) AS cityID, cit.[city], noti.[noticeDate], ISNULL(noti.[isRead], 0) AS isRead,
           noti.[isGroupNotice], noti.[isSeller], noti.[dateCreated], COUNT(1) OVER() AS TotalRecords
    FROM [dbo].[tblNotification] AS noti
    LEFT JOIN [Profile].[tblUser] AS snd ON snd.profileID = noti.senderID
    LEFT JOIN [Lookup].[tblNotificationGroup] AS grp ON grp.notificationGroupID = noti.groupID
    LEFT JOIN [Lookup].[tblNotificationType] AS typ ON typ.notificationTypeID = noti.notificationType
    LEFT JOIN [Lookup].[tblCountry] AS cont ON cont.countryID = noti.countryID
    LEFT JOIN [Lookup].[tblCity] AS cit ON cit.cityID = noti.cityID
    WHERE noti.[isDeleted] = 0
      AND ((ISNULL(noti.[isGroupNotice], 0) = 0 AND noti.[receiverID] = @pBuyerID AND noti.[isSeller] = 0)
        OR (noti.[isGroupNotice] = 1 AND noti.[isActive] = 1 AND noti.[groupID] IN (1, 2)))
    ORDER BY noti.[dateCreated] DESC, noti.[notificationID] DESC
END
GO
