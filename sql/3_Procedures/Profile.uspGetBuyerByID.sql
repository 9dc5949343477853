CREATE PROCEDURE [Profile].[uspGetBuyerByID]
    @pProfileID int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT u.[profileID], u.[username], u.[firstName], u.[middleName], u.[lastName], u.[email], u.[mobile],
        u.[phoneNumber], u.[titleID], u.[genderID], u.[maritalStatusID], u.[countryID], u.[DOB], u.[profilePhoto],
        u.[isActive], u.[modifiedBy], u.[dateCreated], u.[dateModified]
    FROM [Profile].[tblUser] u
    WHERE u.[profileID] = @pProfileID AND u.[isDeleted] = 0 AND ISNULL(u.[isSeller], 0) = 0;
    SELECT a.[addressID], a.[profileID], a.[addressTypeID], a.[countryID], a.[cityID], c.[city], a.[postalCode],
        a.[address], a.[isActive], a.[dateCreated]
    FROM [Profile].[tblUserAddress] a
    LEFT JOIN [Lookup].[tblCity] c ON c.[cityID] = a.[cityID]
    WHERE a.[profileID] = @pProfileID AND a.[isDeleted] = 0
    ORDER BY a.[addressID]
END
GO
