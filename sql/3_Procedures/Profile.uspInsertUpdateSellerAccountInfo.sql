CREATE PROCEDURE [Profile].[uspInsertUpdateSellerAccountInfo]
    @pProfileID int,
    @pAccountTitle nvarchar(200) = NULL,
    @pAccountNumber nvarchar(100) = NULL,
    @pBankName nvarchar(200) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    -- 0: no such profile; else the profile's ID.
    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblUser] WHERE [profileID] = @pProfileID AND [isDeleted] = 0)
    BEGIN
        SELECT 0 AS [profileID];
        RETURN;
    END

    IF NOT EXISTS (SELECT 1 FROM [Profile].[tblSeller] WHERE [profileID] = @pProfileID)
        INSERT INTO [Profile].[tblSeller] ([profileID], [registrationStatusID], [isActive], [isDeleted], [dateCreated], [dateModified])
        VALUES (@pProfileID, 1, 1, 0, GETDATE(), GETDATE());

    UPDATE [Profile].[tblSeller]
    SET [accountTitle] = @pAccountTitle, [accountNumber] = @pAccountNumber, [bankName] = @pBankName,
        [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;

    SELECT @pProfileID AS [profileID];
END
GO
