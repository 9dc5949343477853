-- Moves a placed order to a known status from @pStatusDate (now when NULL) and adds the step to
-- its history; an open or deleted order, or an unknown status, is left as it is.
CREATE PROCEDURE [Product].[uspUpdateOrderStatus]
    @pOrderID int,
    @pStatusID int,
    @pStatusDate datetime = NULL
AS
BEGIN
    SET NOCOUNT ON;
    IF NOT EXISTS (SELECT 1 FROM [Product].[tblOrder] WHERE [orderID] = @pOrderID AND [isCheckedOut] = 1 AND [isDeleted] = 0)
        OR NOT EXISTS (SELECT 1 FROM [Lookup].[tblOrderStatus] WHERE [orderStatusID] = @pStatusID AND [isDeleted] = 0)
        RETURN

    UPDATE [Product].[tblOrder]
    SET [orderLastStatusID] = @pStatusID, [lastStatusDate] = ISNULL(@pStatusDate, GETDATE()), [dateModified] = GETDATE()
    WHERE [orderID] = @pOrderID

    INSERT INTO [Product].[tblOrderStatus] ([orderID], [orderStatusTypeID], [isActive], [isDeleted], [statusDate], [dateModified], [dateCreated])
    VALUES (@pOrderID, @pStatusID, 1, 0, ISNULL(@pStatusDate, GETDATE()), GETDATE(), GETDATE())
END
GO
