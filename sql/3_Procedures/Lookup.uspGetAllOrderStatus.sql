CREATE PROCEDURE [Lookup].[uspGetAllOrderStatus]
AS
BEGIN
    SET NOCOUNT ON;
    SELECT [orderStatusID], [status] FROM [Lookup].[tblOrderStatus] WHERE [isDeleted] = 0 ORDER BY [orderStatusID]
END
GO
