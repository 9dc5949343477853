CREATE PROCEDURE [Profile].[uspInsertUpdateSellerWorkInfo]
    @pProfileID int,
    @pNICNumber nvarchar(50) = NULL,
    @pNationality nvarchar(100) = NULL,
    @pBannarPhoto nvarchar(500) = NULL,
    @pOfferDelivery bit = 0,
    @pDisplayTitle nvarchar(200) = NULL,
    @pDeliveryRange nvarchar(50) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    -- 0: no such profile; else the profile's ID. A banner left NULL keeps the stored one.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [profileID] = @pProfileID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @pProfileID)
        INSERT INTO [Profile].[tblSeller] ([profileID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pProfileID, 1, 1, 0, GETDATE(), GETDATE());

    UPDATE [Profile].[tblSeller]
    SET [NICNumber] = @pNICNumber, [nationality] = @pNationality, [bannarPhoto] = ISNULL(@pBannarPhoto, [bannarPhoto]),
        [offerDelivery] = @pOfferDelivery, [displayTitle] = @pDisplayTitle, [deliveryRange] = @pDeliveryRange,
        [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    SELECT @pProfileID AS [profileID];
END
GO
