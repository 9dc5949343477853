CREATE TABLE [Lookup].[tblRating]
(
    [ratingID] int PRIMARY KEY,
    [ratingNumber] int NOT NULL
)
GO
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (1, 1);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (2, 2);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (3, 3);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (4, 4);
INSERT INTO [Lookup].[tblRating] ([ratingID], [ratingNumber]) VALUES (5, 5);
