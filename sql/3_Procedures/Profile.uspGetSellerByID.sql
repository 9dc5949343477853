CREATE PROCEDURE [Profile].[uspGetSellerByID]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT s.[sellerID], s.[profileID], s.[FolderID], s.[displayTitle], s.[description], s.[NICNumber], s.[NTNNumber],
        s.[nationality], s.[religion], s.[age], s.[logo], s.[bannarPhoto], s.[workPhone], s.[deliveryRange],
        s.[offerDelivery], s.[isFeatured], s.[isTopSeller], s.[registrationStatusID], s.[recordModified],
        s.[modificationVerified], s.[accountTitle], s.[accountNumber], s.[bankName], s.[PickupAddress] AS lineAddress,
        s.[FoodCategory], s.[isActive], s.[dateCreated], s.[dateModified]
    FROM [Profile].[tblSeller] s
    WHERE s.[profileID] = @pProfileID AND s.[isDeleted] = 0;
    SELECT u.[profileID], u.[username], u.[firstName], u.[middleName], u.[lastName], u.[email], u.[mobile],
        u.[phoneNumber], u.[titleID], u.[genderID], u.[maritalStatusID], u.[countryID], u.[DOB], u.[profilePhoto],
        u.[isActive], u.[dateCreated], u.[dateModified]
    FROM [Profile].[tblUser] u
    WHERE u.[profileID] = @pProfileID AND u.[isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblSeller] s WHERE s.[profileID] = u.[profileID] AND s.[isDeleted] = 0);
    SELECT a.[addressID], a.[profileID], a.[addressTypeID], a.[countryID], a.[cityID], c.[city], a.[postalCode],
        a.[address], a.[isActive], a.[dateCreated]
    FROM [Profile].[tblUserAddress] a
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = a.[cityID]
    WHERE a.[profileID] = @pProfileID AND a.[isDeleted] = 0
        AND EXISTS (SELECT 1 FROM [Profile].[tblSeller] s WHERE s.[profileID] = a.[profileID] AND s.[isDeleted] = 0)
    ORDER BY a.[addressID]
END
GO
