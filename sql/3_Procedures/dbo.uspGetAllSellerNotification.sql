CREATE PROCEDURE [dbo].[uspGetAllSellerNotification]
    @pSearchText nvarchar(200) = NULL,
    @pSortColumn nvarchar(50) = NULL,
    @pSortColumnIndex nvarchar(10) = NULL,
    @pPageNumber int = 1,
    @pPageSize int = 10,
    @pCountryID int = 0,
    @pCityID int = 0,
    @pProfileID int,
    @pTypeID int = 0,
    @pNoticeDate datetime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @dir nvarchar(10) = ISNULL(@pSortColumnIndex, 'asc');
    SELECT noti.[notificationID], ISNULL(noti.[senderID], 0) AS senderID, snd.[firstName] AS Sender, ISNULL(noti.[receiverID], 0) AS receiverID,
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
      AND ((ISNULL(noti.[isGroupNotice], 0) = 0 AND noti.[receiverID] = @pProfileID AND noti.[isSeller] = 1)
        OR (noti.[isGroupNotice] = 1 AND noti.[isActive] = 1 AND noti.[groupID] IN (1, 3)))
      AND (@pSearchText IS NULL OR noti.[title] LIKE '%' + @pSearchText + '%' OR noti.[notice] LIKE '%' + @pSearchText + '%')
      AND (ISNULL(@pCountryID, 0) = 0 OR noti.[countryID] = @pCountryID)
      AND (ISNULL(@pCityID, 0) = 0 OR noti.[cityID] = @pCityID)
      AND (ISNULL(@pTypeID, 0) = 0 OR noti.[notificationType] = @pTypeID)
      AND (@pNoticeDate IS NULL OR CONVERT(date, noti.[noticeDate]) = CONVERT(date, @pNoticeDate))
    ORDER BY
        CASE WHEN @pSortColumn = 'title' AND @dir = 'asc' THEN noti.[title] END ASC,
        CASE WHEN @pSortColumn = 'title' AND @dir = 'desc' THEN noti.[title] END DESC,
        CASE WHEN @pSortColumn = 'noticeDate' AND @dir = 'asc' THEN noti.[noticeDate] END ASC,
        CASE WHEN @pSortColumn = 'noticeDate' AND @dir = 'desc' THEN noti.[noticeDate] END DESC,
        CASE WHEN @pSortColumn = 'notificationType' AND @dir = 'asc' THEN typ.[title] END ASC,
        CASE WHEN @pSortColumn = 'notificationType' AND @dir = 'desc' THEN typ.[title] END DESC,
        noti.[notificationID] DESC
    OFFSET (@pPageNumber - 1) * @pPageSize ROWS FETCH NEXT @pPageSize ROWS ONLY
END
GO
