/*
 * Pairs a code with a display name; the constructor sets both, and the properties allow changing
 * them later without checks.
 */
namespace Lanvoza.Assistant.Common
{
    public class EnumData
    {
        public EnumData(string code, string name)
        {
            this.code = code;
            this.name = name;
        }

        private string code;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}
