CREATE PROCEDURE [Product].[uspInsertUpdateCategory]
    @pCategoryID int = NULL,
    @pName nvarchar(200) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vCategoryID int = ISNULL(@pCategoryID, 0);
    IF @vCategoryID = 0
    BEGIN
        INSERT INTO [Product].[tblCategory] ([name], [description], [isActive], [isDeleted], [createdBy], [modifiedBy], [dateCreated], [dateModified])
        VALUES (@pName, @pDescription, 1, 0, @pProfileID, @pProfileID, GETDATE(), GETDATE());
        SET @vCategoryID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Product].[tblCategory]
        SET [name] = @pName, [description] = @pDescription, [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
        WHERE [categoryID] = @vCategoryID;
    END
    SELECT @vCategoryID AS categoryID
END
GO
