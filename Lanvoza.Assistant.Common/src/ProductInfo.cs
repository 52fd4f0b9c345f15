/*
 * Carries one product's data for two serialization routes. Serializable lets binary serialization
 * copy every private field, while XmlSerializer skips each property marked XmlIgnore and so
 * handles only TypeId, MinQuantity, AddedDate, VistiCounts, DisplaySequence, DataFrom and
 * DataFromId. Field initializers give most strings an empty value and Upselling a true value, so a
 * freshly built product differs from plain defaults.
 */
using System;
using System.Xml.Serialization;
namespace Lanvoza.Assistant.Common
{
    [Serializable]
    public class ProductInfo
    {

        /// <summary>
        /// Not nullable, unlike brandId and supplierId, so an unset category reads as 0.
        /// </summary>
        private int categoryId;

        /// <summary>
        /// One of the few values that reaches XML output, since TypeId has no XmlIgnore.
        /// </summary>
        private int? typeId;

        private int productId;

        private int? brandId;

        /// <summary>
        /// Empty-string defaults here and below mean the string getters return "" rather than null
        /// until something assigns null.
        /// </summary>
        private string sku = "";

        private int? supplierId;

        private string supplierName = "";

        /// <summary>
        /// The only string field without an initializer, so ProductName is null on a new instance.
        /// </summary>
        private string productName;

        private string shortDescription = "";

        private string unit = "";

        /// <summary>
        /// Nullable, so no weight differs from a weight of 0.
        /// </summary>
        private int? weight;

        private string description = "";

        private string title = "";

        private string meta_Description = "";

        private string meta_Keywords = "";

        private string thumbnailsUrl = "";
        private string inFocusImageUrl = "";

        private bool recommended;

        private bool latest;

        private bool hotsale;

        private bool specialOffer;

        /// <summary>
        /// Cost and market price may be absent, while salePrice below is a plain decimal that
        /// defaults to 0.
        /// </summary>
        private decimal? costPrice;

        private decimal? marketPrice;

        private decimal salePrice;

        /// <summary>
        /// Defaults to true, so a new product reports Upselling as true until cleared.
        /// </summary>
        private bool upselling = true;
        /// <summary>
        /// Stock, quantityLimit and minQuantity are nullable; null leaves each value unset rather
        /// than 0.
        /// </summary>
        private int? stock;

        private int? quantityLimit;

        private int? minQuantity;

        /// <summary>
        /// Defaults to DateTime.MinValue; nothing here stamps the current time.
        /// </summary>
        private DateTime addedDate;

        private int vistiCounts;

        private int displaySequence;

        /// <summary>
        /// Defaults to ProductFrom.Add, the enum's 0 member, until assigned.
        /// </summary>
        private ProductFrom dataFrom;
        /// <summary>
        /// Starts empty rather than null; XmlSerializer writes it because DataFromId has no
        /// XmlIgnore.
        /// </summary>
        private string dataFromId = string.Empty;


        /// <summary>
        /// XmlIgnore keeps this value out of XmlSerializer output and leaves it at its default when
        /// XML is read back; binary serialization still copies the field.
        /// </summary>
        [XmlIgnore]
        public int CategoryId
        {
            get
            {
                return this.categoryId;
            }
            set
            {
                this.categoryId = value;
            }
        }

        /// <summary>
        /// No XmlIgnore, so TypeId is written and read by XmlSerializer.
        /// </summary>
        public int? TypeId
        {
            get
            {
                return this.typeId;
            }
            set
            {
                this.typeId = value;
            }
        }

        /// <summary>
        /// Ignored by XmlSerializer, so a product read from XML has ProductId 0.
        /// </summary>
        [XmlIgnore]
        public int ProductId
        {
            get
            {
                return this.productId;
            }
            set
            {
                this.productId = value;
            }
        }

        [XmlIgnore]
        public int? BrandId
        {
            get
            {
                return this.brandId;
            }
            set
            {
                this.brandId = value;
            }
        }

        [XmlIgnore]
        public string SKU
        {
            get
            {
                return this.sku;
            }
            set
            {
                this.sku = value;
            }
        }

        [XmlIgnore]
        public int? SupplierId
        {
            get
            {
                return this.supplierId;
            }
            set
            {
                this.supplierId = value;
            }
        }

        [XmlIgnore]
        public string SupplierName
        {
            get
            {
                return this.supplierName;
            }
            set
            {
                this.supplierName = value;
            }
        }

        /// <summary>
        /// Ignored by XmlSerializer, so after an XML round trip ProductName is null, the field's
        /// default.
        /// </summary>
        [XmlIgnore]
        public string ProductName
        {
            get
            {
                return this.productName;
            }
            set
            {
                this.productName = value;
            }
        }

        [XmlIgnore]
        public string ShortDescription
        {
            get
            {
                return this.shortDescription;
            }
            set
            {
                this.shortDescription = value;
            }
        }

        [XmlIgnore]
        public string Unit
        {
            get
            {
                return this.unit;
            }
            set
            {
                this.unit = value;
            }
        }

        [XmlIgnore]
        public int? Weight
        {
            get
            {
                return this.weight;
            }
            set
            {
                this.weight = value;
            }
        }

        [XmlIgnore]
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        [XmlIgnore]
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
            }
        }

        [XmlIgnore]
        public string Meta_Description
        {
            get
            {
                return this.meta_Description;
            }
            set
            {
                this.meta_Description = value;
            }
        }

        [XmlIgnore]
        public string Meta_Keywords
        {
            get
            {
                return this.meta_Keywords;
            }
            set
            {
                this.meta_Keywords = value;
            }
        }

        [XmlIgnore]
        public string ThumbnailsUrl
        {
            get
            {
                return this.thumbnailsUrl;
            }
            set
            {
                this.thumbnailsUrl = value;
            }
        }

        [XmlIgnore]
        public string InFocusImageUrl
        {
            get
            {
                return this.inFocusImageUrl;
            }
            set
            {
                this.inFocusImageUrl = value;
            }
        }

        /// <summary>
        /// The four display flags start false and are left out of XML, so they read as false after
        /// an XML round trip.
        /// </summary>
        [XmlIgnore]
        public bool Recommended
        {
            get
            {
                return this.recommended;
            }
            set
            {
                this.recommended = value;
            }
        }

        [XmlIgnore]
        public bool Latest
        {
            get
            {
                return this.latest;
            }
            set
            {
                this.latest = value;
            }
        }

        [XmlIgnore]
        public bool Hotsale
        {
            get
            {
                return this.hotsale;
            }
            set
            {
                this.hotsale = value;
            }
        }

        [XmlIgnore]
        public bool SpecialOffer
        {
            get
            {
                return this.specialOffer;
            }
            set
            {
                this.specialOffer = value;
            }
        }

        [XmlIgnore]
        public decimal? CostPrice
        {
            get
            {
                return this.costPrice;
            }
            set
            {
                this.costPrice = value;
            }
        }

        [XmlIgnore]
        public decimal? MarketPrice
        {
            get
            {
                return this.marketPrice;
            }
            set
            {
                this.marketPrice = value;
            }
        }

        /// <summary>
        /// SalePrice is never null; ignored by XmlSerializer, so an XML round trip resets it to 0.
        /// </summary>
        [XmlIgnore]
        public decimal SalePrice
        {
            get
            {
                return this.salePrice;
            }
            set
            {
                this.salePrice = value;
            }
        }

        /// <summary>
        /// Excluded from XML like the properties above; a product read back through XmlSerializer
        /// gets the field initializer's true, not the saved value.
        /// </summary>
        [XmlIgnore]
        public bool Upselling
        {
            get
            {
                return this.upselling;
            }
            set
            {
                this.upselling = value;
            }
        }

        /// <summary>
        /// Excluded from XML, so a product read back from XML has no stock value.
        /// </summary>
        [XmlIgnore]
        public int? Stock
        {
            get
            {
                return this.stock;
            }
            set
            {
                this.stock = value;
            }
        }

        [XmlIgnore]
        public int? QuantityLimit
        {
            get
            {
                return this.quantityLimit;
            }
            set
            {
                this.quantityLimit = value;
            }
        }

        /// <summary>
        /// From here on no property carries XmlIgnore, so these values survive an XML round trip.
        /// </summary>
        public int? MinQuantity
        {
            get
            {
                return this.minQuantity;
            }
            set
            {
                this.minQuantity = value;
            }
        }

        /// <summary>
        /// XmlSerializer writes the DateTime as text and restores it on read.
        /// </summary>
        public DateTime AddedDate
        {
            get
            {
                return this.addedDate;
            }
            set
            {
                this.addedDate = value;
            }
        }

        public int VistiCounts
        {
            get
            {
                return this.vistiCounts;
            }
            set
            {
                this.vistiCounts = value;
            }
        }

        public int DisplaySequence
        {
            get
            {
                return this.displaySequence;
            }
            set
            {
                this.displaySequence = value;
            }
        }

        /// <summary>
        /// XmlSerializer writes the enum by member name, such as Taobao, rather than its number.
        /// </summary>
        public ProductFrom DataFrom
        {
            get { return dataFrom; }
            set { dataFrom = value; }
        }

        /// <summary>
        /// Paired with DataFrom; nothing here checks that an id is present when DataFrom is set.
        /// </summary>
        public string DataFromId
        {
            get { return dataFromId; }
            set { dataFromId = value; }
        }
    }
}
