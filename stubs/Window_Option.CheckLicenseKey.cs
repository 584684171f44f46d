// Stand-in for the maker's licence check, which can't be had: it refuses every key. Only the
// results 1, 3 and 4 count as licensed, so with this stand-in the program always runs
// unlicensed and shows Window_StartUp at each start.
namespace 名札クリエーター
{
    public partial class Window_Option
    {
        public static int CheckLicenseKey(string licenseKey)
        {
            return 0;
        }
    }
}
