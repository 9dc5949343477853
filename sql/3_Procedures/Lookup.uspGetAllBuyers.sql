CREATE PROCEDURE [Lookup].[uspGetAllBuyers]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT usr.[profileID], usr.[firstName], usr.[lastName], usr.[email]
    FROM [Profile].[tblUser] AS usr
    WHERE usr.[isDeleted] = 0 AND ISNULL(usr.[isSeller], 0) = 0
      AND NOT EXISTS (SELECT 1 FROM [Profile].[tblUserRole] AS rol WHERE rol.[profileID] = usr.[profileID] AND rol.[roleID] = 1 AND rol.[isDeleted] = 0)
    ORDER BY usr.[firstName]
END
GO
