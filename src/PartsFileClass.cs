/*
 * Holds a name-label sheet in memory as string arrays and saves or loads it as a Shift_JIS text
 * file with one array cell per line. SheetInfo keeps sheet-wide settings, mostly as comma-joined
 * numbers. PartsData keeps one slot per label: part index 0 is the label's own record (size at
 * attribute 0, cut data at attribute 1), and parts run from index 1 up to the first part whose
 * type cell is empty. Getters write their defaults back into an empty cell, so a value can be read
 * before it is ever set. Parts can also be exported to and imported from a separate parts file,
 * copied through a one-shot buffer, and reordered. Bad indexes show a MessageBox and return a
 * fallback value instead of throwing.
 */
using System;
using System.Text;
using System.Windows;
using System.IO;

namespace 名札クリエーター
{
    public class PartsFileClass
    {

        /// <summary>
        /// The Get/Set pairs below fix these indexes: 1 sheet size, 2 margins, 3 sheet color, 4
        /// guide-line color, 5 cut-line flag. Index 0 is filled with the signature only when
        /// saving; Load checks that line but never stores it.
        /// </summary>
        public string[] SheetInfo = new string[10]; //[10] 各種設定　0:bron1 1:sheetSize 2:sheetMerg 3:sheetColor 4:guidLineColor 5:cutLine
                                                    //6:border 7～9 bron2～4
        public string[] PartsInfo = new string[5]; //[5] 部品ファイル情報 0:signature
                                                   //1:件数
        public string[,,] PartsData = new string[15, 21, 25]; //[15 枚数][21 部品数][25 属性] 
                                                              //属性　0:部品種　直線:11 長方形:12　円:13 イメージ:16
                                                              //縦書き:31　横書き:32　回転:33　絵文字:36　分冊:56
                                                              //1:location
                                                              //2:base64
                                                              //3:brushtype,brushcorlor1,brushcorlor2,x.x,y.y,z.z
                                                              //4:key,count(種別2)
                                                              //5:値２（種別3）単位
                                                              //6:完成文字&数列１
                                                              //7:数列２
                                                              //8:数列２
                                                              //9:数列４

        string[] tmp = new string[25];
        /// <summary>
        /// wrk is scratch space for PartsTop and PartsBottom, which hold the moving part here while
        /// the others shift. tmp, declared just above, is different: it keeps its content between
        /// CopyParts and PasteParts. Both have 25 entries, matching PartsData's attribute
        /// dimension, and the part-moving loops use tmp.Length as that count.
        /// </summary>
        string[] wrk = new string[25];

        /// <summary>
        /// Must equal the first line of a sheet file exactly, or Load rejects the file.
        /// </summary>
        string SheetVer = "NameLabe ver1.0";
        /// <summary>
        /// Must equal the first line of a parts file exactly, or PartsLoad rejects it.
        /// </summary>
        string partsVer = "NameLabeP ver1.0";

        /// <summary>
        /// Every cell starts as "" rather than null, because the class tests cells with == "" and
        /// calls Split on them.
        /// </summary>
        public PartsFileClass()
        {
            SheetInfoClear();
            PartsDataClear();

            // With tmp[0] empty, IsPartsTemp is false and PasteParts does nothing until CopyParts
            // has run.
            for (int i = 0; i < tmp.Length; i++)
            {
                tmp[i] = "";
            }
        }

        /// <summary>
        /// Clears everything, then calls the two getters only for their side effect: each finds an
        /// empty cell and seeds it. Afterwards SheetInfo[1] is "3,210,297" and PartsData[0,0,0] is
        /// "100,50,5,5,5,5". The clearing must come first, or old values would stay in place of the
        /// defaults.
        /// </summary>
        public void Initial()
        {
            PartsDataClear();
            SheetInfoClear();

            GetSheetSize(out _, out _, out _);

            GetLabelSize(0, out _, out _, out _, out _, out _, out _);
        }
        public bool Load(string fileName)
        {
            // A missing file counts as a new, empty document and returns true. This differs from
            // PartsLoad, which leaves the data untouched in that case.
            if (!File.Exists(fileName)) 
            {
                SheetInfoClear();
                PartsDataClear();
                return true; 
            }
            using (var sr = new StreamReader(fileName, Encoding.GetEncoding("Shift_JIS")))
            {
                // The signature is checked before anything is read, so a rejected file leaves the
                // current data unchanged.
                if (sr.ReadLine() != SheetVer)
                {
                    MessageBox.Show("このファイルは読み込みません");
                    return false;
                }

                // Starts at 1 because the first line was already read as the signature. Load does
                // not clear first, so if the file is short, every cell past its end keeps whatever
                // it held before.
                for (int ix = 1; ix < SheetInfo.Length; ix++)
                {
                    if (sr.Peek() >= 0)
                    {
                        SheetInfo[ix] = sr.ReadLine();
                    }
                }

                // The ix, iy, iz nesting must match Save exactly. After the 10 sheet lines, the
                // file holds 15×21×25 = 7875 cell lines, and an empty line reads back as "".
                for (int ix = 0; ix < PartsData.GetLength(0); ix++)
                {
                    for (int iy = 0; iy < PartsData.GetLength(1); iy++)
                    {
                        for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                        {
                            if (sr.Peek() >= 0)
                            {
                                PartsData[ix, iy, iz] = sr.ReadLine();
                            }
                        }
                    }
                }
            }
            return true;
        }
        public bool Save( string fileName)
        {
            // append is false, so an existing file is replaced. Any I/O exception propagates to
            // the caller; true is the only value returned.
            using (var sw = new StreamWriter(fileName, false, Encoding.GetEncoding("Shift_JIS")))
            {
                // The signature goes into slot 0 so the loop below writes it as the file's first
                // line.
                SheetInfo[0] = SheetVer;
                for (int ix = 0; ix < SheetInfo.Length; ix++)
                {
                    sw.WriteLine(SheetInfo[ix]);
                }

                for (int ix = 0; ix < PartsData.GetLength(0); ix++)
                {
                    for (int iy = 0; iy < PartsData.GetLength(1); iy++)
                    {
                        for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                        {
                            sw.WriteLine(PartsData[ix, iy, iz]);
                        }
                    }
                }
            }
            return true;
        }

        void PartsDataClear()
        {
            // Uses "" rather than null for the same reason as the constructor: the getters call
            // Split and compare with "" without checking for null.
            for (int ix = 0; ix < PartsData.GetLength(0); ix++)
            {
                for (int iy = 0; iy < PartsData.GetLength(1); iy++)
                {
                    for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                    {
                        PartsData[ix, iy, iz] = "";
                    }
                }
            }
        }

        void SheetInfoClear()
        {
            for (int i = 0; i < SheetInfo.Length; i++)
            {
                SheetInfo[i] = "";
            }
        }

            //[シート情報] 
        public void GetSheetSize(out int no, out int ww, out int hh)
        {
            // Reads "no,width,height" from SheetInfo[1], with defaults 3, 210, 297. int.TryParse
            // sets its out value to 0 when it fails, so a non-numeric field comes back as 0 rather
            // than the default. A string with fewer than 3 fields keeps all three defaults.
            int ix = 1;
            no = 3;         //シートサイズ
            ww = 210;       //wigh
            hh = 297;       //hight

            // Seeding the empty cell means the Split below parses the defaults themselves, and the
            // seeded value is saved with the next Save.
            if (SheetInfo[ix] == "")
            { SetSheetSize(no, ww, hh); }

            string[] AA = SheetInfo[ix].Split(',');
            if (AA.Length >= 3)
            {
                int.TryParse(AA[0], out no);
                int.TryParse(AA[1], out ww);
                int.TryParse(AA[2], out hh);
            }
        }
        public void SetSheetSize(int no, int ww, int hh)
        {
            int ix = 1;
            // The field order must match GetSheetSize's parse order.
            SheetInfo[ix] = String.Format("{0},{1},{2}", no, ww, hh);
        }

        public void GetSheetMarginSize(out int top, out int left, out int right, out int bottom)
        {
            // Margins are stored as "top,left,right,bottom" in SheetInfo[2]; an empty cell is
            // seeded as "7,7,7,7".
            int ix = 2;
            top = 7;
            left = 7;
            right = 7;
            bottom = 7;

            if (SheetInfo[ix] == "")
            { SetSheetMargnSize(top, left, right, bottom); }

            string[] AA = SheetInfo[ix].Split(',');
            if (AA.Length >= 4)
            {
                int.TryParse(AA[0], out top);
                int.TryParse(AA[1], out left);
                int.TryParse(AA[2], out right);
                int.TryParse(AA[3], out bottom);
            }
        }
        public void SetSheetMargnSize(int top, int left, int right, int bottom)
        {
            int ix = 2;
            // The field order must match GetSheetMarginSize's parse order.
            SheetInfo[ix] = String.Format("{0},{1},{2},{3}", top, left, right, bottom);
        }

        public string GetSheetColor()
        {
            // The color name is returned exactly as stored, without validation. An empty cell
            // becomes "White" and stays that way.
            int ix = 3;
            if (SheetInfo[ix] == "")
            { SheetInfo[ix] = "White"; }
            return SheetInfo[ix];
        }
        public void SetSheetColor(string color)
        {
            int ix = 3;
            SheetInfo[ix] = color;
        }
        public string GetGuidLineColor()
        {
            // Same pattern as GetSheetColor, using SheetInfo[4] and the default "Green".
            int ix = 4;
            if (SheetInfo[ix] == "")
            { SheetInfo[ix] = "Green"; }
            return SheetInfo[ix];
        }
        public void SetGuidLineColor(string color)
        {
            int ix = 4;
            SheetInfo[ix] = color;
        }

        public int GetCutLineMode()
        {
            int ix = 5;
            // Only the exact string "1" yields 1. An empty cell or any other text yields 0.
            if (SheetInfo[ix] != "1" ) { return 0; }
            else return 1;
        }
        public void SetCutLineMode(int flag )
        {
            int ix = 5;
            // Any flag other than 1 is stored as "0".
            if ( flag == 1) { SheetInfo[ix] = "1"; }
            else SheetInfo[ix] = "0";
        }

        //[ラベルサイズ]
        public int GetLabelLength() 
        {
            // Returns the number of label slots (15), not the number of labels in use.
            // LabelExistCheck tells which slots are used.
            return PartsData.GetLength(0);
        }
        public bool GetLabelSize( int labelNo, out int w, out int h, out int xl, out int xr, out int yt, out int yb)
        { 
            // These defaults are seeded into the size record as "100,50,5,5,5,5" when it is empty.
            // On a successful parse they are replaced by the stored "w,h,xl,xr,yt,yb" fields, and
            // the method returns true. A record with too few fields returns false with the
            // defaults.
            w = 100;         //width
            h = 50;          //hight
            xl = 5;          //left-mergin
            xr = 5;          //right-mergin
            yt = 5;          //top-mergin
            yb = 5;          //bottom-mergin

            // The argument is replaced by 0, so every call reads, and when needed seeds, label 0's
            // size record.
            labelNo = 0;

            if (! CheckRange(labelNo)) { return false; } 
            if (PartsData[labelNo, 0, 0] == "")
            { SetLabelSize(labelNo, w, h, xl, xr, yt, yb); }

            string[] AA = PartsData[labelNo, 0, 0].Split(',');
            if (AA.Length >= 5)
            {
                int.TryParse(AA[0], out w);
                int.TryParse(AA[1], out h);
                int.TryParse(AA[2], out xl);
                int.TryParse(AA[3], out xr);
                int.TryParse(AA[4], out yt);
                int.TryParse(AA[5], out yb);
                return true;
            }
            return false;
        }
        public bool GetLabelSize( int labelNo, out int w, out int h)
        {
            // This overload seeds an empty record as "100,100,0,0,0,0" and returns only width and
            // height. A fresh label 0 therefore gets different defaults depending on which
            // overload runs first.
            w = 100;         //width
            h = 100;         //hight

            // As in the six-value overload, label 0's record is read whatever labelNo was passed.
            labelNo = 0;

            if (!CheckRange(labelNo)) { return false; }
            if (PartsData[labelNo, 0, 0] == "")
            { SetLabelSize(labelNo, w, h, 0, 0, 0, 0); }

            string[] AA = PartsData[labelNo, 0, 0].Split(',');
            if (AA.Length >= 5)
            {
                int.TryParse(AA[0], out w);
                int.TryParse(AA[1], out h);
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the target label has no size yet, only that label gets one. Otherwise the same size
        /// goes to every label from 0 upward, stopping at the first label without a size. Example:
        /// labels 0–2 have sizes and 3 is empty; SetLabelSize(1, …) rewrites labels 0, 1 and 2,
        /// then returns at 3.
        /// </summary>
        public void SetLabelSize(int labelNo, int w, int h, int xl, int xr, int yt, int yb)
        {
            if (! CheckRange(labelNo)) { return; }

            if (PartsData[labelNo, 0, 0] == "")
            {
                PartsData[labelNo, 0, 0] = String.Format("{0},{1},{2},{3},{4},{5}", w, h, xl, xr, yt, yb);
            }
            else
            {
                 for (int ix = 0; ix < PartsData.GetLength(0); ix++)
                {
                    if (! CheckRange(ix)) { return; }
                    if (! LabelExistCheck(ix)) { return; }
                    PartsData[ix, 0, 0] = String.Format("{0},{1},{2},{3},{4},{5}", w, h, xl, xr, yt, yb);
                }
            }
        }

        /// <summary>
        /// A label slot is in use exactly when its size cell is non-empty. The label loops use this
        /// as their end marker.
        /// </summary>
        public bool LabelExistCheck(int labelNo)
        {
            if (!CheckRange(labelNo)) { return false; }
            if (PartsData[labelNo, 0, 0] == "") 
            {
                return false; } 
                else return true;
        }

        public void GetLabeCutData( int labelNo, out int c1,out int c2)
        {
            // With an empty cut cell, Split("") gives a single element, so both values stay 0.
            c1 = 0;
            c2 = 0;

            // As in GetLabelSize, label 0's cut data is read whatever labelNo was passed.
            labelNo = 0;

            if (! CheckRange(labelNo)) { return; }

             string[] AA = PartsData[labelNo, 0, 1].Split(',');
            if (AA.Length >= 2)
            {
                int.TryParse(AA[0], out c1);
                int.TryParse(AA[1], out c2);
            }
        }

        /// <summary>
        /// labelNo is only range-checked. The "c1,c2" pair is written to every label from 0 upward
        /// until one without a size, so nothing is written if label 0 has no size.
        /// </summary>
        public void SetLabeCutData(int labelNo, int c1, int c2 ) 
        {
            if (! CheckRange(labelNo)) { return; }

             for (int ix = 0; ix < PartsData.GetLength(0); ix++)
             {
                    if (! CheckRange(ix)) { return; }
                    if (! LabelExistCheck(ix)) { return; }
                 PartsData[ix, 0, 1] = String.Format("{0},{1}", c1, c2);
             }
        }

        /// <summary>
        /// Closes the gap by copying each following slot down one place. It stops as soon as the
        /// copied-in slot has no size, meaning the end of the used labels was reached. Example:
        /// labels 0–2 used, delete 1. Slot 2 moves to 1, then empty slot 3 moves to 2 and the loop
        /// returns. LabelClear on the last slot runs only if all 15 slots were in use.
        /// </summary>
        public void LabelDelete(int labelNo)
        {
            if (! CheckRange(labelNo)) { return; }

            int xmax = PartsData.GetLength(0);
            for (int ix = labelNo; ix < xmax - 1; ix++)
            {
                LabelMove(ix + 1, ix);
                if ( PartsData[ix, 0, 0] == "" ) { return; }
            }
            LabelClear(xmax-1);
        }

        /// <summary>
        /// Overwrites the whole destination slot, label record and parts alike; the source is left
        /// as it is.
        /// </summary>
        public void LabelCopy(int soc, int dst)
        {
            if (! CheckRange(soc)) { return; }
            if (! CheckRange(dst)) { return; }
            LabelMove(soc, dst);
        }

        /// <summary>
        /// Has no range check of its own; both callers check the indexes first. It copies string
        /// references cell by cell across all 21 part rows, including row 0.
        /// </summary>
        void LabelMove(int soc, int dst)
        {
             for (int iy = 0; iy < PartsData.GetLength(1); iy++)
            {
                for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                {
                    PartsData[dst, iy, iz] = PartsData[soc, iy, iz]; 
                }
            }
        }
        public void LabelClear(int labelNo)
        {
            // Blanks all 21 rows of the slot, the label record included, so LabelExistCheck
            // reports the slot as unused afterwards.
            if (! CheckRange(labelNo)) { return; }

            for (int iy = 0; iy < PartsData.GetLength(1); iy++)
            {
                for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                {
                    PartsData[labelNo, iy, iz] = "";
                }
            }
        }

        /// <summary>
        /// Each failure shows a dialog, so an out-of-range request from any caller is visible to
        /// the user as well as returning false.
        /// </summary>
        public bool CheckRange(int labelNo)
        {   if (labelNo < 0 | labelNo >= PartsData.GetLength(0)) 
            {
                MessageBox.Show("ラベルNo範囲エラー");
            return false;
            }
            return true;
        }

            //[部品情報] 
        public bool PartsLoad(string fileName, int labelNo)
        {
            // File layout: signature line, part count, PartsInfo slots 2–4, then 25 lines per
            // part. Imported parts take slots 1..count, and the existing parts move down to make
            // room.
            if (!File.Exists(fileName)) { return true; }
            using (var sr = new StreamReader(fileName,  Encoding.GetEncoding("Shift_JIS")))
            {
                if (sr.ReadLine() != partsVer)
                {
                    MessageBox.Show("このファイルは読み込みません");
                    return false;
                }

                int cnt;
                // A count that does not parse becomes 0 and is rejected by the check below.
                int.TryParse(sr.ReadLine(), out cnt);

                int maxno = GetPartsCount(labelNo);
                // Parts fit in slots 1–20, so existing + imported must stay at 20 or below.
                // Example: 17 existing + 3 imported = 20 is accepted and fills slot 20; 18 + 3 =
                // 21 is rejected.
                if ( cnt < 1 || maxno + cnt >= PartsData.GetLength(1))
                {
                    MessageBox.Show("部品が多すぎます");   //error
                    return false;
                }

                // Only slots 2–4 come from the file. Slots 0 and 1 keep the values set by the last
                // PartsSave.
                for (int ix = 2; ix < PartsInfo.Length; ix++)
                {
                    if (sr.Peek() >= 0)
                    {
                        PartsInfo[ix] = sr.ReadLine();
                    }
                }

                // Moves parts from the last occupied slot back toward 1, so no part is overwritten
                // before it has been moved. Example: parts in slots 1–2 and count 3: GetPartsEmpty
                // returns 3, part 2 moves to 5, then part 1 moves to 4.
                if (maxno > 0)      //要素数　>　１
                {
                    maxno = GetPartsEmpty(labelNo);
                    for (int ix = maxno - 1; ix >= 1; ix--)
                    {
                        for (int iz = 0; iz < tmp.Length ; iz++)
                        {
                            PartsData[labelNo, ix + cnt, iz] = PartsData[labelNo, ix, iz];
                        }
                    }
                }

                // Fills slots 1..count from the file, 25 lines per part, in the same attribute
                // order PartsSave writes.
                for (int ix = 0; ix < cnt; ix++)
                {
                    for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                    {
                        if (sr.Peek() >= 0)
                        {
                            PartsData[labelNo, ix + 1, iz] = sr.ReadLine();
                        }
                    }
                }
            }
            return true;
        }
        public bool PartsSave( string fileName, int labelNo,  int partsNo, int count)
        {
            // Every slot in partsNo..partsNo+count−1 must lie within 1–20 and hold a type.
            // Example: partsNo 2 and count 3 exports parts 2, 3 and 4 in an 80-line file: 5 header
            // lines plus 3×25.
            if (! CheckRange(labelNo, partsNo, 0)) { return false; }
            if (count < 1 ) { return false; }
            if (! CheckRange(labelNo, partsNo + count - 1, 0)) { return false; }
            for (int ix = partsNo; ix < partsNo + count; ix++ )
            {
                if (PartsData[labelNo, ix, 0] == "") { return false; }
            }

            PartsInfo[0] = partsVer;
            // The count written here is what PartsLoad later uses to know how many 25-line blocks
            // follow.
            PartsInfo[1] = count.ToString();
            using (var sw = new StreamWriter(fileName, false, Encoding.GetEncoding("Shift_JIS")))
            {
                for (int ix = 0; ix < PartsInfo.Length; ix++)
                {
                    sw.WriteLine(PartsInfo[ix]);
                }

                for (int ix = partsNo; ix < partsNo + count; ix++)
                {
                    for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                    {
                        sw.WriteLine(PartsData[labelNo, ix, iz]);
                    }
                }
            }
            return true;
         }
        //部品名
        public string GetPartName(int no)
        {
            // Maps part type codes to display names and returns "" for an unknown code. Some names
            // carry trailing spaces, which are returned as they are.
            if (no == 11) { return "直線"; }
            if (no == 12) { return "長方形"; }
            if (no == 13) { return "円　 "; }
            if (no == 16) { return "イメージ"; }
            if (no == 31) { return "縦書き"; }
            if (no == 32) { return "横書き "; }
            if (no == 33) { return "回転   "; }
            if (no == 36) { return "絵文字"; }
            if (no == 41) { return "バーコード"; }
            if (no == 42) { return "バーコード縦"; }
            if (no == 43) { return "２次元バーコード"; }
            if (no == 56) { return "分冊"; }
            return "";
        }

        public int GetPartsLength()
        {
            // Returns 21, which includes row 0, the label record. Usable part slots are 1–20.
            return PartsData.GetLength(1);
        }
        /// <summary>
        /// Returns the first part slot, from 1 upward, whose type is empty. Example: parts in 1–3
        /// gives 4. It returns −1 when all 20 slots are full or the label is out of range.
        /// </summary>
        public int GetPartsEmpty( int labelNo)
        {
            if (! CheckRange(labelNo)) { return -1; }
            for (int ix = 1; ix < PartsData.GetLength(1); ix++)
            {
                if (PartsData[labelNo, ix, 0] == "") { return ix; }
            }
            return -1 ;
        }

        /// <summary>
        /// Counts parts from slot 1 until the first empty type. For a gap-free list this equals
        /// GetPartsEmpty − 1, and 0 when the label is out of range.
        /// </summary>
        public int GetPartsCount(int labelNo)
        {
            if (! CheckRange(labelNo)) { return 0; }
            int cnt = 0;
            for (int ix = 1; ix < PartsData.GetLength(1); ix++)
            {
                if (PartsData[labelNo, ix, 0] == "") { break; }
                cnt++;
            }
            return cnt;
        }

        public int GetPartsType( int labelNo, int partsNo)
        {
            if (! CheckRange(labelNo, partsNo, 0)) { return -1; }
            int cd;
            // An empty or non-numeric type cell yields −1, the same as an out-of-range index.
            if (int.TryParse(PartsData[labelNo, partsNo, 0], out cd)) { return cd; }
            return -1;
        }
        public void SetPartsType(int labelNo, int partsNo, int type)
        {
            if (! CheckRange(labelNo, partsNo, 0)) { return; }
            // Overwrites the type in place. Unlike InsertPartsType, it does not shift any other
            // part.
            PartsData[labelNo, partsNo, 0] = type.ToString();
        }

        /// <summary>
        /// The new part always goes into slot 1 with all other attributes blank, and existing parts
        /// move down one slot. Example: parts in 1–3 (empty slot 4): 3→4, 2→3, 1→2. If the label is
        /// full, GetPartsEmpty returns −1 and nothing changes.
        /// </summary>
        public void InsertPartsType(int labelNo, int type)
        {
            if (!CheckRange(labelNo, 1, 0)) { return; }

            int maxno = GetPartsEmpty(labelNo);

            if (maxno < 1) { return; }
            // With no parts yet (first empty slot is 1), there is nothing to shift.
            if (maxno > 1)
            {
                for (int iy = maxno - 1; iy >= 1; iy--)
                {
                    for (int iz = 0; iz < tmp.Length ; iz++)
                    {
                        PartsData[labelNo, iy + 1, iz] = PartsData[labelNo, iy, iz];
                    }
                }
            }

            for (int iz = 0; iz < tmp.Length ; iz++)
            {
                PartsData[labelNo, 1, iz] = "";
            }
            PartsData[labelNo, 1, 0] = type.ToString();
        }

        public void GetPartsLocation(int labelNo, int partsNo, out double x, out double y, out double width, out double hight)
        {
            // Location is attribute 1, stored as "x,y,width,height". These defaults apply when the
            // cell has fewer than four fields.
            x = 0f;
            y = 0f;
            width = 10f;
            hight = 10f;

            if (! CheckRange(labelNo, partsNo, 1)) { return; }
            string[] AA = PartsData[labelNo, partsNo, 1].Split(',');

            if ( AA.Length >= 4)
            {
                double.TryParse(AA[0], out x);
                double.TryParse(AA[1], out y);
                double.TryParse(AA[2], out width);
                double.TryParse(AA[3], out hight);
            }
        }
        public void SetPartsLocation(int labelNo, int partsNo, double x, double y, double width, double hight)
        {
            if (! CheckRange(labelNo, partsNo, 1)) { return; }
            // A negative width or height is stored as 0.
            if (width < 0) { width = 0; }
            if (hight < 0) { hight = 0; }
            // Uses default number formatting, so full precision is kept, unlike SetDoubleData,
            // which rounds to one decimal.
            PartsData[labelNo, partsNo, 1] = String.Format("{0},{1},{2},{3}", x, y, width , hight ); 
        }

        public void CopyParts(int labelNo, int partsNo)
        {
            // Fills tmp with the part's 25 cells. The copy stays available until PasteParts uses
            // it.
            if (! CheckRange(labelNo, partsNo, 0)) { return; }
            for (int iz = 0; iz < tmp.Length; iz++)
            {
                tmp[iz] = PartsData[labelNo, partsNo, iz]; 
            }
        }

        /// <summary>
        /// The pasted part always lands in slot 1 and the other parts move down, just as in
        /// InsertPartsType. It returns 1, or −1 when the label is out of range or there is no
        /// copied part. When the label is full it returns 1 without inserting.
        /// </summary>
        public int PasteParts(int labelNo, int partsNo)
        {
            if (! CheckRange(labelNo, 1, 0)) { return -1; }
            if (tmp[0] == "") { return -1; }        //Empty

            int maxno = GetPartsEmpty(labelNo);

            if (maxno < 1) { return 1; }
            if (maxno > 1)      //要素数　>　１
            {
                for (int iy = maxno - 1; iy >= 1; iy--)
                {
                    for (int iz = 0; iz < tmp.Length; iz++)
                    {
                        PartsData[labelNo, iy + 1, iz] = PartsData[labelNo, iy, iz];
                    }
                }
            }

            for (int iz = 0; iz < tmp.Length; iz++)
            {
                PartsData[labelNo, 1, iz] = tmp[iz];
            }
            // Clearing only the type cell is enough: IsPartsTemp and PasteParts look only at
            // tmp[0], so a second paste returns −1.
            tmp[0] = "";      //貼り付けできるのは1回
            return 1 ;          //InsertParts
        }
        /// <summary>
        /// Every row after partsNo moves up one place through slot 20, then slot 20 is blanked.
        /// Example: deleting part 2 of 1–4 leaves the old 3 and 4 in slots 2 and 3.
        /// </summary>
        public void DeleteParts(int labelNo, int partsNo)
        {
            if (! CheckRange(labelNo, partsNo, 0)) { return; }

            for (int iy = partsNo; iy < PartsData.GetLength(1) - 1; iy++)
            {
                for (int iz = 0; iz < PartsData.GetLength(2); iz++)
                {
                    PartsData[labelNo, iy, iz] = PartsData[labelNo, iy + 1, iz];
                }
            }

            int maxno = PartsData.GetLength(1) - 1;
            for (int iy = 0; iy < PartsData.GetLength(2); iy++)
            {
                PartsData[labelNo, maxno, iy] = "";
            }
        }

        public Boolean IsPartsTemp()
        {
            // True only between a CopyParts of a part that has a type and the next PasteParts.
            if (tmp[0] == "") { return false; }
            return true;
        }

        public Boolean PartsUp( int labelNo, int partsNo)
        {

            if (! CheckRange(labelNo, partsNo, 0)) { return false; }
            // Slot 1 cannot move up; doing so would swap it with the label record in row 0.
            if (partsNo <= 1) { return false; }      //上限

             string tmpAA;
            //前のデータをtmpに退避
            for (int iz = 0; iz < tmp.Length; iz++)
            {
                // Swaps the two rows one attribute at a time through a local variable, so tmp's
                // copied part is not touched.
                tmpAA = PartsData[labelNo, partsNo - 1, iz];
                PartsData[labelNo, partsNo - 1, iz] = PartsData[labelNo, partsNo, iz]; 
                PartsData[labelNo, partsNo, iz] = tmpAA;
            }
            return true;
        }
        public Boolean PartsDown(int labelNo, int partsNo)
        {
            if (! CheckRange(labelNo, partsNo, 0)) { return false; }
            // For slot 20, this check shows a range message before returning false. An empty next
            // slot marks the end of the parts, so the last part cannot move down.
            if (! CheckRange(labelNo, partsNo + 1, 0)) { return false; }   //下限
            if (PartsData[labelNo, partsNo + 1, 0] == "") { return false; }   //下限

             string tmpAA;
            //前のデータをtmpに退避
            for (int iz = 0; iz < tmp.Length ; iz++)
            {
                tmpAA = PartsData[labelNo, partsNo, iz];
                PartsData[labelNo, partsNo, iz] = PartsData[labelNo, partsNo + 1, iz];
                PartsData[labelNo, partsNo + 1, iz] = tmpAA;
            }
            return true;
        }
        /// <summary>
        /// Moves a part to slot 1 and shifts parts 1..partsNo−1 down one place. Example: partsNo 4:
        /// row 4 is saved, then 3→4, 2→3, 1→2, and the saved row goes into 1. A partsNo of 0 is
        /// rejected without a dialog. For partsNo 1, the call goes to PartsUp, which returns false.
        /// </summary>
        public Boolean PartsTop(int labelNo, int partsNo)
        {
            if (partsNo == 0) { return false ; }

            if (!CheckRange(labelNo, partsNo, 0)) { return false; }
            if (partsNo == 1) { return PartsUp(labelNo, partsNo); }

            for (int iz = 0; iz < wrk.Length; iz++)
            {
                wrk[iz] = PartsData[labelNo, partsNo, iz];
            }

            // Shifts from the bottom up so that each row is copied before it is overwritten.
            for (int iy = partsNo; iy > 1; iy--)
            {
                for (int iz = 0; iz < wrk.Length; iz++)
                {
                    PartsData[labelNo, iy, iz] = PartsData[labelNo, iy - 1, iz];
                }
            }
            //type
            for (int iz = 0; iz < wrk.Length ; iz++)
            {
                PartsData[labelNo, 1, iz] = wrk[iz];
            }
            return true;
        }
        /// <summary>
        /// Moves a part to the last occupied slot, shifting the parts after it up one place.
        /// Example: parts 1–5, partsNo 2: row 2 is saved, then 3→2, 4→3, 5→4, and the saved row
        /// goes into 5.
        /// </summary>
        public Boolean PartsBottom(int labelNo, int partsNo)
        {
            if (!CheckRange(labelNo, partsNo, 0)) { return false; }

            int maxno = PartsData.GetLength(1) - 1;

            // The last occupied slot is the one before the first empty type. It stays 20 when no
            // slot is empty.
            for (int iy = 1; iy < PartsData.GetLength(1); iy++)
            {
                if (PartsData[labelNo, iy, 0] == "")
                {
                    maxno = iy - 1;
                    break;
                }
            }

            // Nothing to do with one part or none, or when the part is already last. The adjacent
            // case is handled as a single swap.
            if (maxno <= 1) { return false; }
            if (maxno == partsNo) { return false; }
            if (maxno >= 1 && partsNo == maxno - 1) { return PartsDown(labelNo, partsNo); }

            for (int iz = 0; iz < wrk.Length; iz++)
            {
                wrk[iz] = PartsData[labelNo, partsNo, iz];
            }
            for (int iy = partsNo; iy < maxno; iy++)
            {
                for (int iz = 0; iz < wrk.Length; iz++)
                {
                    PartsData[labelNo, iy, iz] = PartsData[labelNo, iy + 1, iz];
                }
            }
            //type
            for (int iz = 0; iz < wrk.Length; iz++)
            {
                PartsData[labelNo, maxno, iz] = wrk[iz];
            }
            return true;
        }

        public string GetStringData(int labelNo, int partsNo, int itemNo)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return ""; }
            // Returns the raw cell. The three-index CheckRange limits partsNo to 1–20, so these
            // general accessors cannot reach the label record in row 0.
            return PartsData[labelNo, partsNo, itemNo];
        }

        public void SetStringData(int labelNo, int partsNo, int itemNo, string data)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // data must not contain a line break. Save writes each cell as one line, and Load
            // would then misplace every cell after it.
            PartsData[labelNo, partsNo, itemNo] = data;
        }

        public int GetIntData(int labelNo, int partsNo, int itemNo)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return 0; }
            int buff;
            // An empty or non-numeric cell returns 0.
            int.TryParse(PartsData[labelNo, partsNo, itemNo], out buff);
            return buff;
        }
        public void SetIntData(int labelNo, int partsNo, int itemNo, int data)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            PartsData[labelNo, partsNo, itemNo] = data.ToString();
        }

        public void GetIntData(int labelNo, int partsNo, int itemNo, out int data1, out int data2, out int data3)
        {
            data1 = 0;
            data2 = 0;
            data3 = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            // Needs at least three comma fields; otherwise all three values stay 0.
            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length > 2)
            {
                int.TryParse(AA[0], out data1);
                int.TryParse(AA[1], out data2);
                int.TryParse(AA[2], out data3);
            }
        }
        public void SetIntData(int labelNo, int partsNo, int itemNo, int data1, int data2, int data3)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // Comma-joined in the same order that the three-value GetIntData reads them.
            PartsData[labelNo, partsNo, itemNo] = data1.ToString() + "," + data2.ToString() + "," + data3.ToString();
        }
        public void GetIntData(int labelNo, int partsNo, int itemNo, out int data1, out int data2, out int data3, out int data4)
        {
            data1 = 0;
            data2 = 0;
            data3 = 0;
            data4 = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            // Needs at least four comma fields; otherwise all four values stay 0.
            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length > 3)
            {
                int.TryParse(AA[0], out data1);
                int.TryParse(AA[1], out data2);
                int.TryParse(AA[2], out data3);
                int.TryParse(AA[3], out data4);
            }
        }
        public void SetIntData(int labelNo, int partsNo, int itemNo, int data1, int data2, int data3, int data4)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            PartsData[labelNo, partsNo, itemNo] = data1.ToString() + "," + data2.ToString() + "," + data3.ToString() + "," + data4.ToString();
        }

        public double GetDoubleData(int labelNo, int partsNo, int itemNo)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return 0; }
            double buff;
            // An empty or non-numeric cell returns 0. Parsing uses the current culture, which
            // matches the culture the setters format with.
            double.TryParse(PartsData[labelNo, partsNo, itemNo], out buff);
            return buff;
        }
        public void SetDoubleData(int labelNo, int partsNo, int itemNo, double data)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // "####0.0" keeps one decimal place: 12.34 is stored as "12.3" and 3 as "3.0".
            PartsData[labelNo, partsNo, itemNo] = data.ToString("####0.0") ;
        }
        public void GetDoubleData(int labelNo, int partsNo, int itemNo, out double data1, out double data2)
        {
            data1 = 0;
            data2 = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            // Needs at least two comma fields; otherwise both values stay 0.
            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length > 1)
            {
                double.TryParse(AA[0], out data1);
                double.TryParse(AA[1], out data2);
            }
        }
        public void SetDoubleData(int labelNo, int partsNo, int itemNo, double data1, double data2)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // Both values are rounded to one decimal and joined with commas, in the order the
            // matching getter reads them.
            PartsData[labelNo, partsNo, itemNo] = data1.ToString("####0.0") + "," + data2.ToString("####0.0");
        }
        public void GetDoubleData(int labelNo, int partsNo, int itemNo, out double data1, out double data2, out double data3)
        {
            data1 = 0;
            data2 = 0;
            data3 = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            // Needs at least three comma fields; otherwise all three values stay 0.
            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length > 2)
            {
                double.TryParse(AA[0], out data1);
                double.TryParse(AA[1], out data2);
                double.TryParse(AA[2], out data3);
            }
        }
        public void SetDoubleData(int labelNo, int partsNo, int itemNo, double data1, double data2, double data3)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // Each value is rounded to one decimal, as in the one-value SetDoubleData.
            PartsData[labelNo, partsNo, itemNo] = data1.ToString("####0.0") + "," + data2.ToString("####0.0") + "," + data3.ToString("####0.0");
        }
        public void GetDoubleData(int labelNo, int partsNo, int itemNo, out double data1, out double data2, out double data3, out double data4)
        {
            data1 = 0;
            data2 = 0;
            data3 = 0;
            data4 = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            // Needs at least four comma fields; otherwise all four values stay 0.
            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length > 3)
            {
                double.TryParse(AA[0], out data1);
                double.TryParse(AA[1], out data2);
                double.TryParse(AA[2], out data3);
                double.TryParse(AA[3], out data4);
            }
        }
        public void SetDoubleData(int labelNo, int partsNo, int itemNo, double data1, double data2, double data3, double data4)
        {
            if (!CheckRange(labelNo, partsNo, itemNo)) { return; }
            // Each value is rounded to one decimal, in the order the four-value GetDoubleData
            // reads them.
            PartsData[labelNo, partsNo, itemNo] = data1.ToString("####0.0") + "," + data2.ToString("####0.0") + "," + data3.ToString("####0.0") + "," + data4.ToString("####0.0");
        }

        public string GetBase64Data(int labelNo, int partsNo, int itemNo)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return ""; }
            // An empty cell returns "" without decoding. Text that is not valid Base64 is caught
            // below, and the method returns "" after showing a message.
            if (PartsData[labelNo, partsNo, itemNo] == "") { return ""; }

             try
            {
                Encoding ENC = Encoding.GetEncoding("UTF-8");
                Byte[] bytes = Convert.FromBase64String(PartsData[labelNo, partsNo, itemNo]);
                return ENC.GetString(bytes);

            }
            catch
            {
                MessageBox.Show("BASE64 Decode err");
                return "";
            }
        }

        /// <summary>
        /// Stores text as Base64 of its UTF-8 bytes. The stored cell then has no line breaks or
        /// commas, whatever the text contains, so it keeps the one-line-per-cell file layout.
        /// Example: "AB" is stored as "QUI=".
        /// </summary>
        public void SetBase64Data(int labelNo, int partsNo, int itemNo, string text  )
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // An empty string is stored as "" directly, which GetBase64Data also returns for an
            // empty cell.
            if (text == "") { PartsData[labelNo, partsNo, itemNo] = ""; return; }
            try
            {
                Encoding ENC = Encoding.GetEncoding("UTF-8");
                PartsData[labelNo, partsNo, itemNo] = Convert.ToBase64String(ENC.GetBytes(text));
       }
            catch
            {
                PartsData[labelNo, partsNo, itemNo] = "";
                MessageBox.Show("BASE64 Encode err");
            }
        }

        public void GetBrushData(int labelNo, int partsNo, int itemNo, out int type, out string color1, out string color2, out double x, out double y, out double t)
        {
            // Defaults are type 1, "Black", "Green", 0.5, 0.5 and 0. They are all kept when the
            // cell has fewer than six comma fields.
            type = 1;
            color1 = "Black";
            color2 = "Green";
            x = 0.5;
            y = 0.5;
            t = 0;

            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }

            string[] AA = PartsData[labelNo, partsNo, itemNo].Split(',');
            if (AA.Length < 6) { return; }
            int.TryParse(AA[0], out type);
            // The colors are taken as stored, without validation.
            color1 = AA[1];
            color2 = AA[2];
            double.TryParse(AA[3], out x);
            double.TryParse(AA[4], out y);
            double.TryParse(AA[5], out t);
        }
        public void SetBrushData(int labelNo, int partsNo, int itemNo, int type, string color1, string color2, double x, double y, double t)
        {
            if (! CheckRange(labelNo, partsNo, itemNo)) { return; }
            // The numbers are rounded to one decimal, for example 0.25 becomes "0.3". The color
            // strings must not contain commas, or every later field would shift by one when read
            // back.
            PartsData[labelNo, partsNo, itemNo] = String.Format("{0},{1},{2},{3:##0.0},{4:##0.0},{5:##0.0}", type, color1, color2, x, y, t);
        }
        
         /// <summary>
         /// Requires partsNo in 1–20, which excludes row 0 (the label record), and itemNo in 0–24.
         /// Each kind of range failure shows its own message before returning false.
         /// </summary>
         bool CheckRange(int labelNo, int partsNo, int itemNo)
        {
            if (labelNo < 0 | labelNo >= PartsData.GetLength(0)) 
            {
                MessageBox.Show("ラベルNo範囲エラー");
                return false; 
            }
            if (partsNo < 1 | partsNo >= PartsData.GetLength(1)) 
            {
                MessageBox.Show("部品No範囲エラー");
                return false; 
            }
            if (itemNo < 0 | itemNo >= PartsData.GetLength(2))
            {
                MessageBox.Show("アイテムNo範囲エラー");
                return false;
            }
            return true;
        }
    }
}
