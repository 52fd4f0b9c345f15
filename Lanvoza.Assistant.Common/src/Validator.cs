/*
 * Two static character checks on numeric text; neither parses the value or limits its length.
 */
namespace Lanvoza.Assistant.Common
{
    public class Validator
    {
        /// <summary>
        /// Accepts only ASCII digits, so signs fail, "" returns true and null throws on the
        /// foreach.
        /// </summary>
        public static bool CheckInt(string numberString)
        {
            foreach (char chr in numberString)
            {
                if (chr < '0' || chr > '9')
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Requires a leading digit and at most one dot: "12.5" and "3." pass, ".5" and "1.2.3"
        /// fail, "" passes, null throws at IndexOf.
        /// </summary>
        public static bool CheckDecimal(string numberString)
        {
            if (!string.IsNullOrEmpty(numberString))
            {
                if (!CheckInt(numberString.Substring(0, 1))) { return false; }
            }
            if (numberString.IndexOf('.') != numberString.LastIndexOf('.')) { return false; }
            foreach (char chr in numberString)
            {
                if (chr < '0' || chr > '9')
                {
                    if (chr != '.')
                        return false;
                }
            }
            return true;
        }
    }
}
