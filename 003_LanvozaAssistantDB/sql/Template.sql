-- template/Template.mdb: the product file that "export to mall" (ShopProvider.SaveToLanvozaDBM)
-- fills and "import from mall" (ShopProvider.GetProducts(connectionString), through
-- DataMapper.PopupProduct) reads back: the shop database's Products table alone; its image paths
-- name the files written beside it.
CREATE TABLE [Products] (
    [ProductId] INTEGER PRIMARY KEY AUTOINCREMENT,
    [CategoryId] INT NOT NULL DEFAULT 0,
    [TypeId] INT,
    [BrandId] INT,
    [SKU] NVARCHAR(50),
    [SupplierId] INT,
    [ProductName] NVARCHAR(255) NOT NULL,
    [ShortDescription] NTEXT,
    [Unit] NVARCHAR(50),
    [Weight] INT,
    [Description] NTEXT,
    [Title] NVARCHAR(255),
    [Meta_Description] NTEXT,
    [Meta_Keywords] NTEXT,
    [ThumbnailsUrl] NVARCHAR(255),
    [InFocusImageUrl] NVARCHAR(255),
    [Recommended] BIT NOT NULL DEFAULT 0,
    [Hotsale] BIT NOT NULL DEFAULT 0,
    [Latest] BIT NOT NULL DEFAULT 0,
    [SpecialOffer] BIT NOT NULL DEFAULT 0,
    [CostPrice] DECIMAL,
    [MarketPrice] DECIMAL,
    [SalePrice] DECIMAL NOT NULL,
    [Upselling] BIT NOT NULL DEFAULT 1,
    [Stock] INT,
    [QuantityLimit] INT,
    [MinQuantity] INT,
    [AddedDate] DATETIME,
    [VistiCounts] INT NOT NULL DEFAULT 0,
    [DisplaySequence] INT NOT NULL DEFAULT 0,
    [DataFrom] INT NOT NULL DEFAULT 0,
    [DataFromId] NVARCHAR(50) NOT NULL DEFAULT ''
);
