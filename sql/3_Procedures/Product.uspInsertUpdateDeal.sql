CREATE PROCEDURE [Product].[uspInsertUpdateDeal]
    @pProfileID int,
    @pDealID int = NULL,
    @pServing int = NULL,
    @pIsFeatured bit = 0,
    @pPrice nvarchar(50) = NULL,
    @pIsActive bit = 1,
    @pPhoto nvarchar(500) = NULL,
    @pTitle nvarchar(200) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pModifiedby int = NULL,
    @pDealItems [dbo].[udtDealItems] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vDealID int = ISNULL(@pDealID, 0);
    IF @vDealID = 0
    BEGIN
        INSERT INTO [Product].[tblDeal] ([profileID], [title], [description], [photo], [serving], [price], [isFeatured],
            [isActive], [isDeleted], [isDealOftheDay], [createdBy], [modifiedBy], [dateCreated], [dateModified])
        VALUES (@pProfileID, @pTitle, @pDescription, @pPhoto, ISNULL(@pServing, 1), @pPrice, @pIsFeatured,
            @pIsActive, 0, 0, @pModifiedby, @pModifiedby, GETDATE(), GETDATE());
        SET @vDealID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Product].[tblDeal]
        SET [title] = @pTitle, [description] = @pDescription, [photo] = @pPhoto, [serving] = ISNULL(@pServing, 1),
            [price] = @pPrice, [isFeatured] = @pIsFeatured, [isActive] = @pIsActive,
            [modifiedBy] = @pModifiedby, [dateModified] = GETDATE()
        WHERE [dealID] = @vDealID;
    END

    INSERT INTO [Product].[tblDealItem] ([dealID], [mealID], [isActive], [isDeleted], [dateModified], [dateCreated])
    SELECT @vDealID, i.[mealID], 1, 0, GETDATE(), GETDATE()
    FROM @pDealItems i
    WHERE ISNULL(i.[itemID], 0) = 0 AND ISNULL(i.[isDeleted], 0) = 0
        AND i.[mealID] IN (SELECT m.[mealID] FROM [Product].[tblMeal] m WHERE m.[profileID] = @pProfileID AND m.[isDeleted] = 0);

    UPDATE [Product].[tblDealItem]
    SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [dealID] = @vDealID
        AND [itemID] IN (SELECT i.[itemID] FROM @pDealItems i WHERE i.[isDeleted] = 1);

    SELECT @vDealID AS dealID
END
GO
