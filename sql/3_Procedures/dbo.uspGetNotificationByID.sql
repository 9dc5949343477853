CREATE PROCEDURE [dbo].[uspGetNotificationByID]
    @pNoticeID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT noti.[notificationID], noti.[senderID], noti.[receiverID], noti.[title], noti.[notice],
           noti.[groupID], grp.[title] AS groupTitle, noti.[notificationType] AS notificationTypeID, typ.[title] AS notificationType,
           ISNULL(noti.[countryID], 0) AS countryID, cont.[country], ISNULL(noti.[cityID], 0) AS cityID, cit.[city],
           noti.[noticeDate], noti.[isGroupNotice], noti.[isSeller], ISNULL(noti.[isRead], 0) AS isRead, noti.[isActive],
           noti.[modifiedBy], noti.[dateModified], noti.[dateCreated]
    FROM [dbo].[tblNotification] AS noti
    LEFT JOIN [Lookup].[tblNotificationGroup] AS grp ON grp.notificationGroupID = noti.groupID
    LEFT JOIN [Lookup].[tblNotificationType] AS typ ON typ.notificationTypeID = noti.notificationType
    LEFT JOIN [Lookup].[tblCountry] AS cont ON cont.countryID = noti.countryID
    LEFT JOIN [Lookup].[tblCity] AS cit ON cit.cityID = noti.cityID
    WHERE noti.[notificationID] = @pNoticeID AND noti.[isDeleted] = 0
END
GO
