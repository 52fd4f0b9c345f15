using System;
using System.IO;

namespace Lanvoza.Assistant.Tests
{
    /// <summary>
    /// A shop folder as creating a shop leaves it: template/Data.mdb copied to shop/Name/Data.mdb
    /// under the output folder, and an empty shop/Name/images/. Dispose removes the folder.
    /// </summary>
    public sealed class ShopFolder : IDisposable
    {
        public static readonly string Base = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

        public readonly string Name = "lib" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public readonly string Folder;

        public ShopFolder()
        {
            this.Folder = Base + "shop/" + this.Name + "/";
            Directory.CreateDirectory(this.Folder + "images");
            File.Copy(Base + "template/Data.mdb", this.Folder + "Data.mdb");
        }

        public void Dispose()
        {
            Directory.Delete(this.Folder, true);
        }
    }
}
