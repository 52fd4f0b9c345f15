-- template/Data.mdb: one shop's database; creating a shop copies it to shop/<ShopName>/Data.mdb.
-- template/Template.mdb, made from this script too, is the product file that "export to mall"
-- (ShopProvider.SaveToLanvozaMDB) fills and "import from mall" reads back: its Products table.
-- Products holds the columns DataMapper.PopulateProduct reads (DataFrom = ProductFrom, DataFromId =
-- the shop's own id of a downloaded product, '' for the others); the lookup tables hold what the
-- shop's web service hands out; ProductSKUs, ProductAttributes and ProductImages hang off ProductId.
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

CREATE TABLE [ProductSKUs] (
    [ProductId] INT NOT NULL,
    [SKU] NVARCHAR(50),
    [Stock] INT,
    [SalePrice] DECIMAL
);

CREATE TABLE [ProductAttributes] (
    [ProductId] INT NOT NULL,
    [AttributeId] INT,
    [ValueId] INT
);

CREATE TABLE [ProductImages] (
    [ProductId] INT NOT NULL,
    [ImageUrl] NVARCHAR(255)
);

CREATE TABLE [Suppliers] (
    [SupplierId] INT,
    [SupplierName] NVARCHAR(255)
);

CREATE TABLE [ProductTypes] (
    [TypeId] INT,
    [TypeName] NVARCHAR(255)
);

CREATE TABLE [BrandCategories] (
    [BrandId] INT,
    [BrandName] NVARCHAR(255)
);

CREATE TABLE [Categories] (
    [CategoryId] INT,
    [CategoryName] NVARCHAR(255),
    [ParentCategoryId] INT,
    [Depth] INT,
    [DisplaySequence] INT
);

CREATE TABLE [Attributes] (
    [AttributeId] INT,
    [AttributeName] NVARCHAR(255),
    [TypeId] INT,
    [DisplaySequence] INT
);

CREATE TABLE [AttributeValues] (
    [ValueId] INT,
    [AttributeId] INT,
    [ValueStr] NVARCHAR(255),
    [DisplaySequence] INT
);
