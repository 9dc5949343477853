CREATE PROCEDURE [dbo].[uspGetAdminDashboard]
    @pAdminID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT usr.[profileID], usr.[firstName], usr.[lastName], usr.[email], usr.[profilePhoto]
    FROM [Profile].[tblUser] AS usr
    WHERE usr.[profileID] = @pAdminID;

    SELECT TOP 5 noti.[notificationID], noti.[title], noti.[notice], noti.[noticeDate], noti.[isActive]
    FROM [dbo].[tblNotification] AS noti
    WHERE noti.[isGroupNotice] = 1 AND noti.[isDeleted] = 0
    ORDER BY noti.[notificationID] DESC;

    SELECT TOP 5 cus.[contactUsID], cus.[name], cus.[email], cus.[query], cus.[queryStatusID], cus.[dateCreated]
    FROM [dbo].[tblContactUs] AS cus
    WHERE cus.[isDeleted] = 0 AND cus.[queryStatusID] = 1
    ORDER BY cus.[contactUsID] DESC;

    SELECT cat.[categoryID], cat.[name],
           (SELECT COUNT(1) FROM [Product].[tblMeal] AS meal WHERE meal.[categoryID] = cat.[categoryID] AND meal.[isDeleted] = 0) AS TotalMeals
    FROM [Product].[tblCategory] AS cat
    WHERE cat.[isDeleted] = 0
    ORDER BY cat.[name];

    SELECT (SELECT COUNT(1) FROM [Profile].[tblUser] AS usr WHERE usr.[isDeleted] = 0 AND ISNULL(usr.[isSeller], 0) = 0
               AND NOT EXISTS (SELECT 1 FROM [Profile].[tblUserRole] AS rol WHERE rol.[profileID] = usr.[profileID] AND rol.[roleID] = 1 AND rol.[isDeleted] = 0)) AS TotalBuyers,
           (SELECT COUNT(1) FROM [Profile].[tblSeller] WHERE [isDeleted] = 0) AS TotalSellers,
           (SELECT COUNT(1) FROM [Product].[tblOrder] WHERE [isDeleted] = 0) AS TotalOrders,
           (SELECT COUNT(1) FROM [Product].[tblMeal] WHERE [isDeleted] = 0) AS TotalMeals,
           (SELECT COUNT(1) FROM [Product].[tblDeal] WHERE [isDeleted] = 0) AS TotalDeals,
           (SELECT COUNT(1) FROM [dbo].[tblContactUs] WHERE [isDeleted] = 0 AND [queryStatusID] = 1) AS NewQueries;
END
GO
