CREATE PROCEDURE [Profile].[uspGetSellerPersonalInfo]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT u.[profileID], s.[sellerID], u.[email], u.[firstName], u.[lastName], u.[mobile], u.[phoneNumber], u.[titleID],
        u.[profilePhoto], u.[countryID], s.[description], s.[PickupAddress] AS [lineAddress], s.[accountTitle],
        s.[accountNumber], s.[bankName], s.[displayTitle], s.[NICNumber], s.[NTNNumber], s.[bannarPhoto],
        s.[CNICFrontPic], s.[CNICBackPic], s.[logo], s.[registrationStatusID]
    FROM [Profile].[tblUser] u
    INNER JOIN [Profile].[tblSeller] s ON s.[profileID] = u.[profileID]
    WHERE u.[profileID] = @pProfileID AND u.[isDeleted] = 0;

    SELECT [addressID], [addressTypeID], [countryID], [cityID], [postalCode], [address]
    FROM [Profile].[tblUserAddress]
    WHERE [profileID] = @pProfileID AND [addressTypeID] = 4 AND [isDeleted] = 0;
END
GO
