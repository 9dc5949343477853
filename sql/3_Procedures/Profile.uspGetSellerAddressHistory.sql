CREATE PROCEDURE [Profile].[uspGetSellerAddressHistory]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    -- Earlier addresses, newest first; dateCreated is when each one was replaced.
    SELECT h.[historyID], h.[profileID], h.[addressTypeID], h.[countryID], h.[cityID], c.[city], h.[postalCode],
        h.[address], h.[dateCreated]
    FROM [Profile].[tblSellerAddressHistory] h
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = h.[cityID]
    WHERE h.[profileID] = @pProfileID
    ORDER BY h.[historyID] DESC
END
GO
