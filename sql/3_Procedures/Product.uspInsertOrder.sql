-- A new order (@pOrderID 0 or NULL) is an open cart: it takes the lowest unused number of the
-- Lookup.tblOrderNumber pool (isFree = 0, as OrderHelper.GetLastOrderNumber reads it) and marks
-- it used, or the next number after the highest order's when the pool is spent. An existing
-- order takes changes and more items only while it is open; otherwise 0 comes back.
-- Items take the title and price of their meal or deal.
CREATE PROCEDURE [Product].[uspInsertOrder]
    @pOrderID int = NULL,
    @pSellerID int = NULL,
    @pBuyerID int = NULL,
    @pOrderDate datetime = NULL,
    @pDeliveryAddress nvarchar(500) = NULL,
    @pComment nvarchar(max) = NULL,
    @pPrice nvarchar(50) = NULL,
    @pQuantity int = NULL,
    @pOrderItems [dbo].[udtOrderItems] READONLY,
    @pOrderAddOns [dbo].[udtOrderAddOns] READONLY
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @orderID int = ISNULL(@pOrderID, 0)
    DECLARE @orderNumber int

    IF @orderID = 0
    BEGIN
        SELECT @orderNumber = MIN([OrderNumber]) FROM [Lookup].[tblOrderNumber] WHERE [isDeleted] = 0 AND [isFree] = 0
        IF @orderNumber IS NULL
            SELECT @orderNumber = ISNULL(MAX([OrderNumber]), 0) + 1 FROM [Product].[tblOrder]
        ELSE
            UPDATE [Lookup].[tblOrderNumber] SET [isFree] = 1, [dateModified] = GETDATE() WHERE [OrderNumber] = @orderNumber

        INSERT INTO [Product].[tblOrder] ([OrderNumber], [sellerProfileID], [buyerProfileID], [orderDate], [deliveryAddress], [quantity], [comment], [price], [paymentDone], [orderLastStatusID], [lastStatusDate], [isCheckedOut], [isActive], [isDeleted], [dateModified], [dateCreated])
        VALUES (@orderNumber, ISNULL(@pSellerID, 0), ISNULL(@pBuyerID, 0), ISNULL(@pOrderDate, GETDATE()), ISNULL(@pDeliveryAddress, N''), ISNULL(@pQuantity, 0), ISNULL(@pComment, N''), ISNULL(@pPrice, N''), 0, 1, GETDATE(), 0, 1, 0, GETDATE(), GETDATE())
        SET @orderID = SCOPE_IDENTITY()
    END
    ELSE
    BEGIN
        IF NOT EXISTS (SELECT 1 FROM [Product].[tblOrder] WHERE [orderID] = @orderID AND [isCheckedOut] = 0 AND [isDeleted] = 0)
        BEGIN
            SELECT 0 AS orderID
            RETURN
        END
        UPDATE [Product].[tblOrder]
        SET [deliveryAddress] = ISNULL(@pDeliveryAddress, [deliveryAddress]), [comment] = ISNULL(@pComment, [comment]),
            [price] = ISNULL(@pPrice, [price]), [quantity] = ISNULL(@pQuantity, [quantity]), [dateModified] = GETDATE()
        WHERE [orderID] = @orderID
    END

    INSERT INTO [Product].[tblOrderItem] ([orderID], [mealID], [dealID], [PackageID], [quantity], [comment], [price], [Weight], [title], [isActive], [isDeleted], [dateModified], [dateCreated])
    SELECT @orderID, ISNULL(i.[mealID], 0), ISNULL(i.[dealID], 0), 0, ISNULL(i.[quantity], 1), ISNULL(i.[comment], N''),
        ISNULL(m.[price], d.[price]), ISNULL(m.[Weight], d.[Weight]), ISNULL(m.[title], d.[title]), 1, 0, GETDATE(), GETDATE()
    FROM @pOrderItems i
    LEFT JOIN [Product].[tblMeal] m ON m.[mealID] = i.[mealID]
    LEFT JOIN [Product].[tblDeal] d ON d.[dealID] = i.[dealID]

    INSERT INTO [Product].[tblOrderAddOns] ([orderID], [mealID], [optionID])
    SELECT @orderID, a.[mealID], a.[optionID] FROM @pOrderAddOns a WHERE a.[optionID] IS NOT NULL

    SELECT @orderID AS orderID
END
GO
