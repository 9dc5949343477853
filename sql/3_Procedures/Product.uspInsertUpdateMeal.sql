CREATE PROCEDURE [Product].[uspInsertUpdateMeal]
    @pMealID int = NULL,
    @pProfileID int,
    @pSubCategoryID int = NULL,
    @pCategoryID int = NULL,
    @pTitle nvarchar(200) = NULL,
    @pDescription nvarchar(max) = NULL,
    @pPhoto nvarchar(500) = NULL,
    @pServing int = NULL,
    @pIsSpeciality bit = 0,
    @pIsFeature bit = 0,
    @pPrice nvarchar(50) = NULL,
    @pIsActive bit = 1,
    @pMonday bit = 0,
    @pTuesday bit = 0,
    @pWednesday bit = 0,
    @pThursday bit = 0,
    @pFriday bit = 0,
    @pSaturday bit = 0,
    @pSunday bit = 0,
    @pModifiedBy int = NULL,
    @pMealTypes [dbo].[udtMealTypes] READONLY,
    @pGalleryItems [dbo].[udtGalleryItems] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @vMealID int = ISNULL(@pMealID, 0);
    IF @vMealID = 0
    BEGIN
        INSERT INTO [Product].[tblMeal] ([profileID], [subCategoryID], [categoryID], [Category], [title], [description], [photo],
            [serving], [isSpeciality], [isFeature], [price], [isActive], [isDeleted], [monday], [tuesday], [wednesday],
            [thursday], [friday], [saturday], [sunday], [createdBy], [modifiedBy], [dateCreated], [dateModified])
        VALUES (@pProfileID, @pSubCategoryID, @pCategoryID,
            CASE WHEN ISNULL(@pCategoryID, 0) = 0 THEN '' ELSE CONVERT(nvarchar(20), @pCategoryID) END,
            ISNULL(@pTitle, ''), ISNULL(@pDescription, ''), ISNULL(@pPhoto, ''), ISNULL(@pServing, 1),
            @pIsSpeciality, @pIsFeature, ISNULL(@pPrice, ''), @pIsActive, 0, @pMonday, @pTuesday, @pWednesday,
            @pThursday, @pFriday, @pSaturday, @pSunday, @pModifiedBy, @pModifiedBy, GETDATE(), GETDATE());
        SET @vMealID = SCOPE_IDENTITY();
    END
    ELSE
    BEGIN
        UPDATE [Product].[tblMeal]
        SET [Category] = CASE WHEN [categoryID] = @pCategoryID THEN [Category]
                WHEN ISNULL(@pCategoryID, 0) = 0 THEN '' ELSE CONVERT(nvarchar(20), @pCategoryID) END,
            [subCategoryID] = @pSubCategoryID, [categoryID] = @pCategoryID,
            [title] = ISNULL(@pTitle, ''), [description] = ISNULL(@pDescription, ''), [photo] = ISNULL(@pPhoto, ''),
            [serving] = ISNULL(@pServing, 1), [isSpeciality] = @pIsSpeciality, [isFeature] = @pIsFeature,
            [price] = ISNULL(@pPrice, ''), [isActive] = @pIsActive, [monday] = @pMonday, [tuesday] = @pTuesday,
            [wednesday] = @pWednesday, [thursday] = @pThursday, [friday] = @pFriday, [saturday] = @pSaturday,
            [sunday] = @pSunday, [modifiedBy] = @pModifiedBy, [dateModified] = GETDATE()
        WHERE [mealID] = @vMealID;
    END

    INSERT INTO [Product].[tblMealType] ([mealID], [typeID], [isDeleted], [dateCreated])
    SELECT @vMealID, t.[typeID], 0, GETDATE()
    FROM @pMealTypes t
    WHERE ISNULL(t.[mealTypeID], 0) = 0 AND ISNULL(t.[isDeleted], 0) = 0;

    UPDATE [Product].[tblMealType]
    SET [isDeleted] = 1
    WHERE [mealID] = @vMealID
        AND [mealTypeID] IN (SELECT t.[mealTypeID] FROM @pMealTypes t WHERE t.[isDeleted] = 1);

    -- The meal's own type, which the seller's page and dashboard read, is its first live type.
    UPDATE [Product].[tblMeal]
    SET [mealTypeID] = (SELECT TOP 1 mt.[typeID] FROM [Product].[tblMealType] mt
        WHERE mt.[mealID] = @vMealID AND mt.[isDeleted] = 0 ORDER BY mt.[mealTypeID])
    WHERE [mealID] = @vMealID;

    INSERT INTO [Product].[tblGallery] ([galleryTypeID], [sellerID], [title], [filename], [isActive], [isDeleted], [dateModified], [dateCreated], [mealID])
    SELECT 1, @pProfileID, '', ISNULL(g.[filename], ''), ISNULL(g.[isActive], 1), 0, GETDATE(), GETDATE(), @vMealID
    FROM @pGalleryItems g
    WHERE ISNULL(g.[galleryID], 0) = 0 AND ISNULL(g.[isDeleted], 0) = 0;

    UPDATE [Product].[tblGallery]
    SET [isDeleted] = 1, [dateModified] = GETDATE()
    WHERE [mealID] = @vMealID
        AND [galleryID] IN (SELECT g.[galleryID] FROM @pGalleryItems g WHERE g.[isDeleted] = 1);

    SELECT @vMealID AS mealID
END
GO
