CREATE PROCEDURE [Lookup].[uspGetAllBuyers]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT usr.[profileID], usr.[firstName], usr.[lastName], usr.[email]
    FROM [Profile].[tblUser] AS usr
    WHERE usr.[isDeleted] = 0 AND ISNULL(usr.[isSeller], 0) = 0
    ORDER BY usr.[firstName]
END
GO
