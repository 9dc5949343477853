CREATE PROCEDURE [Product].[uspInsertUpdateSubCategory]
    @pSubCategoryID int = NULL,
    @pCategoryID int,
    @pName nvarchar(200) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pProfileID int = NULL
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vSubCategoryID int = ISNULL(@pSubCategoryID, 0);
    IF @vSubCategoryID = 0
    BEGIN
        INSERT INTO [Product].[tblSubCategory] ([categoryID], [name], [description], [isActive], [isDeleted], [createdBy], [modifiedBy], [dateCreated], [dateModified])
        VALUES (@pCategoryID, @pName, @pDescription, 1, 0, @pProfileID, @pProfileID, GETDATE(), GETDATE());
        SET @vSubCategoryID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Product].[tblSubCategory]
        SET [categoryID] = @pCategoryID, [name] = @pName, [description] = @pDescription,
            [modifiedBy] = @pProfileID, [dateModified] = GETDATE()
        WHERE [subCategoryID] = @vSubCategoryID;
    END
    SELECT @vSubCategoryID AS subCategoryID
END
GO
