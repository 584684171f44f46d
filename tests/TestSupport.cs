using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Xunit;
using 名札クリエーター;

// The model reports through one static message list, so no two tests may run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Windows
{
    /// <summary>Stand-in for WPF's MessageBox: records what the model would show.</summary>
    public static class MessageBox
    {
        public static readonly List<string> Shown = new List<string>();
        public static void Show(string text) => Shown.Add(text);
    }
}

namespace 名札クリエーター.Tests
{
    static class Startup
    {
        // PartsFileClass reads and writes Shift_JIS.
        [ModuleInitializer]
        internal static void Init() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    }

    /// <summary>A temp folder per test, a fresh message list, and the calls MainWindow makes.</summary>
    public abstract class ModelTest : IDisposable
    {
        protected readonly string dir = Directory.CreateTempSubdirectory("nafuda-test").FullName;
        protected static List<string> Messages => System.Windows.MessageBox.Shown;
        protected static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        protected ModelTest() => Messages.Clear();

        public void Dispose() => Directory.Delete(dir, true);

        protected string TempFile(string name) => Path.Combine(dir, name);

        /// <summary>FileNewExecute.</summary>
        protected static PartsFileClass NewLayout()
        {
            var p = new PartsFileClass();
            p.Initial();
            return p;
        }

        /// <summary>The tab count CreateTab builds: labels in a row from 0.</summary>
        protected static int LabelCount(PartsFileClass p)
        {
            int n = 0;
            while (n < p.GetLabelLength() && p.LabelExistCheck(n)) n++;
            return n;
        }

        /// <summary>TabAdd(n): n = -1 adds a blank label, otherwise a copy of label n.</summary>
        protected static void TabAdd(PartsFileClass p, int n)
        {
            int next = LabelCount(p);
            if (n == -1)
            {
                p.LabelClear(next);
                p.GetLabelSize(next - 1, out int w, out int h, out int xl, out int xr, out int yt, out int yb);
                p.SetLabelSize(next, w, h, xl, xr, yt, yb);
                p.GetLabeCutData(next - 1, out int c1, out int c2);
                p.SetLabeCutData(next, c1, c2);
            }
            else p.LabelCopy(n, next);
        }

        /// <summary>Part types of a label, top row first, e.g. "32,11".</summary>
        protected static string Types(PartsFileClass p, int label) =>
            string.Join(",", Enumerable.Range(1, p.GetPartsCount(label)).Select(i => p.GetPartsType(label, i)));

        protected static string[] Row(PartsFileClass p, int label, int part) =>
            Enumerable.Range(0, p.PartsData.GetLength(2)).Select(i => p.PartsData[label, part, i]).ToArray();
    }
}
