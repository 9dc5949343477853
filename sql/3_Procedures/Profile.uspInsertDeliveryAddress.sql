-- Adds a delivery address (address type 5, which a profile save leaves in place) to the buyer's
-- addresses and returns its addressID; an address the buyer already has returns the one stored,
-- and no address text returns 0.
CREATE PROCEDURE [Profile].[uspInsertDeliveryAddress]
    @pBuyerID int = NULL,
    @pCountryID int = NULL,
    @pCityID int = NULL,
    @pAddress nvarchar(500) = NULL,
    @pPostCode nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @addressID int
    IF @pBuyerID IS NULL OR LTRIM(RTRIM(ISNULL(@pAddress, N''))) = N''
    BEGIN
        SELECT 0 AS addressID
        RETURN
    END

    SELECT @addressID = MIN([addressID]) FROM [Profile].[tblUserAddress]
    WHERE [profileID] = @pBuyerID AND [address] = LTRIM(RTRIM(@pAddress)) AND [isDeleted] = 0
    IF @addressID IS NULL
    BEGIN
        INSERT INTO [Profile].[tblUserAddress] ([profileID], [addressTypeID], [countryID], [cityID], [postalCode], [address], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pBuyerID, 5, @pCountryID, @pCityID, @pPostCode, LTRIM(RTRIM(@pAddress)), 1, 0, GETDATE(), GETDATE())
        SET @addressID = SCOPE_IDENTITY()
    END

    SELECT @addressID AS addressID
END
GO
