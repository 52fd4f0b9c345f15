/*
 * Holds one category's record as plain fields behind get/set properties, with two constructors
 * that fill either just the id and name or every field except the rewrite name. The only logic is
 * TopCategoryId, which returns the category's own id at depth 1 and otherwise parses the first id
 * out of Path. Marked Serializable, so binary serialization copies every private field, including
 * one that no constructor sets.
 */
using System;
namespace Lanvoza.Assistant.Common
{
    [Serializable]
    public class CategoryInfo
    {
        private int categoryId;

        private string name;

        private int displaySequence;

        private string iconUrl;

        private string indexChar;

        private string meta_Description;

        private string meta_Keywords;

        private string description;

        private string notes;

        /// <summary>
        /// Nullable, so a category can carry no parent id at all; nothing here ties it to Depth or
        /// Path.
        /// </summary>
        private int? parentCategoryId;

        /// <summary>
        /// TopCategoryId treats a depth of exactly 1 as top level and returns CategoryId without
        /// reading Path.
        /// </summary>
        private int depth;

        /// <summary>
        /// Comma-separated id list read by TopCategoryId, which skips its first two characters and
        /// takes the digits up to the next comma.
        /// </summary>
        private string path;

        private bool displayRecommend;

        private bool displayLatest;

        private bool displayHotsale;

        private bool displaySpecial;

        /// <summary>
        /// Not assigned by either constructor, so it stays null unless set through RewriteName.
        /// </summary>
        private string rewriteName;
        /// <summary>
        /// Leaves every field at its default: null strings, zero numbers, false flags and a null
        /// parent id.
        /// </summary>
        public CategoryInfo()
        { }

        /// <summary>
        /// Sets only id and name; Depth stays 0 and Path stays null, so TopCategoryId returns 0 for
        /// such an instance.
        /// </summary>
        public CategoryInfo(int categoryId, string name)
        {
            this.categoryId = categoryId;
            this.name = name;
        }

        /// <summary>
        /// Copies each argument into its field in order; rewriteName is not a parameter and stays
        /// null.
        /// </summary>
        public CategoryInfo(int categoryId, string name, int displaySequence, string iconUrl, string indexChar, string meta_Description, string meta_Keywords, string description, string notes, int? parentCategoryId, int depth, string path, bool displayRecommend, bool displayLatest, bool displayHotsale, bool displaySpecial)
        {
            this.categoryId = categoryId;
            this.name = name;
            this.displaySequence = displaySequence;
            this.iconUrl = iconUrl;
            this.indexChar = indexChar;
            this.meta_Description = meta_Description;
            this.meta_Keywords = meta_Keywords;
            this.description = description;
            this.notes = notes;
            this.parentCategoryId = parentCategoryId;
            this.depth = depth;
            this.path = path;
            this.displayRecommend = displayRecommend;
            this.displayLatest = displayLatest;
            this.displayHotsale = displayHotsale;
            this.displaySpecial = displaySpecial;
        }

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

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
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

        public string IconUrl
        {
            get
            {
                return this.iconUrl;
            }
            set
            {
                this.iconUrl = value;
            }
        }

        public string IndexChar
        {
            get
            {
                return this.indexChar;
            }
            set
            {
                this.indexChar = value;
            }
        }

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

        public string Notes
        {
            get
            {
                return this.notes;
            }
            set
            {
                this.notes = value;
            }
        }

        public int? ParentCategoryId
        {
            get
            {
                return this.parentCategoryId;
            }
            set
            {
                this.parentCategoryId = value;
            }
        }

        public int Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                this.depth = value;
            }
        }

        public string Path
        {
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }
        }

        public bool DisplayRecommend
        {
            get
            {
                return this.displayRecommend;
            }
            set
            {
                this.displayRecommend = value;
            }
        }

        public bool DisplayLatest
        {
            get
            {
                return this.displayLatest;
            }
            set
            {
                this.displayLatest = value;
            }
        }

        public bool DisplayHotsale
        {
            get
            {
                return this.displayHotsale;
            }
            set
            {
                this.displayHotsale = value;
            }
        }

        public bool DisplaySpecial
        {
            get
            {
                return this.displaySpecial;
            }
            set
            {
                this.displaySpecial = value;
            }
        }

        public string RewriteName
        {
            get
            {
                return this.rewriteName;
            }
            set
            {
                this.rewriteName = value;
            }
        }

        /// <summary>
        /// 获取顶级分类编号
        /// </summary>
        public int TopCategoryId
        {
            get
            {
                // Depth 1 short-circuits, so a top-level category never needs a Path.
                if (this.Depth == 1)
                    return this.CategoryId;

                // A missing Path on a deeper category yields 0 rather than an exception.
                if (string.IsNullOrEmpty(this.Path))
                    return 0;

                // Path needs at least two characters here, because Substring(2) throws on anything
                // shorter; a two-character Path leaves child empty and hits the next check.
                string child = this.Path.Substring(2);
                if (string.IsNullOrEmpty(child))
                    return 0;

                // Takes the text before the first comma, so child must contain one and start with
                // digits; for example Path "xx7,12," gives child "7,12,", IndexOf returns 1 and
                // the result is 7. Without a comma IndexOf is -1 and Substring throws; non-digit
                // text makes int.Parse throw FormatException.
                return int.Parse(child.Substring(0, child.IndexOf(",")));
            }
        }
    }
}
