namespace 名札クリエーター
{
    /// <summary>
    /// A part's control on the canvas or the printed sheet: SetInitial tells it which part it
    /// draws, Paint draws it from the data at the control's own Width and Height.
    /// </summary>
    public interface IPartsUnitInterface
    {
        void SetInitial(MainWindow mainWindow, int labelNo, int partsNo, int type);
        void Paint();
    }
}
