-- system/Assistant.mdb: the shops this program manages (LocalProvider) and its managers
-- (LocalProvider.ValidateUser compares Password with Cryptographer.HashPassword).
CREATE TABLE [Shop] (
    [ShopID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ShopName] NVARCHAR(255) NOT NULL UNIQUE,
    [ServiceUrl] NVARCHAR(255) NOT NULL,
    [AdminName] NVARCHAR(50) NOT NULL,
    [Password] NVARCHAR(255) NOT NULL,
    [Key] NVARCHAR(255) NOT NULL,
    [IV] NVARCHAR(255) NOT NULL,
    [UseProxy] BIT NOT NULL DEFAULT 0,
    [ProxyAddress] NVARCHAR(255),
    [ProxyPort] INT,
    [ProxyNeedLogin] BIT NOT NULL DEFAULT 0,
    [ProxyUsername] NVARCHAR(255),
    [ProxyPassword] NVARCHAR(255),
    [ShopVersion] NVARCHAR(255),
    [DomainName] NVARCHAR(255) NOT NULL,
    [Enabled] BIT NOT NULL DEFAULT 1
);

CREATE TABLE [Managers] (
    [ManagerID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Username] NVARCHAR(50) NOT NULL UNIQUE,
    [Password] NVARCHAR(255) NOT NULL
);
