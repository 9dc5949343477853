CREATE PROCEDURE [Profile].[uspSellerUpdateLogo]
    @pProfileID int,
    @pLogo nvarchar(500) = NULL
AS
BEGIN
    SET NOCOUNT ON;
    UPDATE [Profile].[tblSeller]
    SET [logo] = @pLogo, [dateModified] = GETDATE()
    WHERE [profileID] = @pProfileID;
END
GO
