namespace 名札クリエーター
{
    /// <summary>
    /// 絵文字 (type 36): the characters drawn like 横書き; the font in item 10 is a symbol font
    /// chosen from iFont's symbol list.
    /// </summary>
    public class PartsUnit36 : PartsUnitText
    {
    }
}
