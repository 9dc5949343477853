CREATE PROCEDURE [Profile].[uspGetSellerRegistrationHistory]
    @pSellerID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT h.[historyID], h.[sellerID], h.[profileID], h.[registrationStatusID], h.[modifiedBy],
        ISNULL(a.[firstName], '') + ' ' + ISNULL(a.[lastName], '') AS modifiedByName, h.[dateCreated]
    FROM [Profile].[tblSellerRegistrationHistory] h
    LEFT JOIN [Profile].[tblUser] a ON a.[profileID] = h.[modifiedBy]
    WHERE h.[sellerID] = @pSellerID
    ORDER BY h.[historyID] DESC
END
GO
