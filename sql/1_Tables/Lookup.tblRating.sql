CREATE TABLE [Lookup].[tblRating]
(
    [ratingID] int PRIMARY KEY,
    [ratingNumber] int NOT NULL
)
GO
-- ratingID 1 is "not rated" (0 stars), as the order queries read a missing rating.
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (1, 0);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (2, 1);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (3, 2);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (4, 3);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (5, 4);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (6, 5);
