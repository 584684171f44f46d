using System.Windows.Controls;

namespace 名札クリエーター
{
    /// <summary>
    /// One paper size in millimetres. ID 99 is the user's own size.
    /// </summary>
    public class SheetType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Width { get; set; }
        public int Hight { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The paper sizes and the millimetre to screen unit conversion.
    /// </summary>
    public class SheetClass
    {
        SheetType[] sheets =
        {
            new SheetType { ID = 1, Name = "A3 (297×420)", Width = 297, Hight = 420 },
            new SheetType { ID = 2, Name = "B4 (257×364)", Width = 257, Hight = 364 },
            new SheetType { ID = 3, Name = "A4 (210×297)", Width = 210, Hight = 297 },
            new SheetType { ID = 4, Name = "B5 (182×257)", Width = 182, Hight = 257 },
            new SheetType { ID = 5, Name = "A5 (148×210)", Width = 148, Hight = 210 },
            new SheetType { ID = 6, Name = "はがき (100×148)", Width = 100, Hight = 148 },
            new SheetType { ID = 99, Name = "ユーザー定義", Width = 210, Hight = 297 },
        };

        //================================================
        /// <summary>
        /// Millimetres to WPF units (1/96 inch), so a printed label has its true size.
        /// </summary>
        public static double MillitoDot(double mm)
        {
            return mm * 96.0 / 25.4;
        }

        //================================================
        public void SetComboBox(ComboBox comboBox)
        {
            comboBox.Items.Clear();
            foreach (SheetType sheet in sheets)
            {
                comboBox.Items.Add(sheet);
            }
        }

        public void SelectComboBox(int id, ComboBox comboBox)
        {
            for (int i = 0; i < comboBox.Items.Count; i++)
            {
                if (((SheetType)comboBox.Items[i]).ID == id)
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
