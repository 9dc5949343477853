CREATE PROCEDURE [Lookup].[uspGetAllSellers]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT sel.[profileID], sel.[displayTitle], usr.[firstName], usr.[lastName], usr.[email]
    FROM [Profile].[tblSeller] AS sel
    INNER JOIN [Profile].[tblUser] AS usr ON usr.profileID = sel.profileID
    WHERE sel.[isDeleted] = 0 AND usr.[isDeleted] = 0
    ORDER BY sel.[displayTitle]
END
GO
