namespace 名札クリエーター
{
    /// <summary>
    /// ２次元バーコード (type 43): item 2 as a QR code, square and fitted in the box. PartsUnit41
    /// draws it, choosing QR from the type 43 given to SetInitial.
    /// </summary>
    public class PartsUnit43 : PartsUnit41
    {
    }
}
