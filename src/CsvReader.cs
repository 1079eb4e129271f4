/*
 * Turns CSV text into a rectangular string[row, column] grid using the VisualBasic
 * TextFieldParser. Input can be a string, a TextAsset or a Resources path; the two asset overloads
 * strip a UTF byte-order mark and pass the text to Analyze(string). The static CommentTokens array
 * is shared by every call and decides which lines the parser skips. IsEmptyLine and DumpLog work
 * on the grid Analyze returns, whose short rows are padded with null cells.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// CSVファイルを読み込む。
/// </summary>
public static class CsvReader
{
    /// <summary>
    /// コメント行か判断するトークン
    /// </summary>
    public static string[] CommentTokens { get; set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    static CsvReader()
    {
        // Starts empty, so no line counts as a comment until a caller assigns tokens; every later
        // Analyze call receives whatever is assigned.
        CommentTokens = new string[0];
    }

    /// <summary>
    /// CSVデータの「,」で分割した項目を取得する。
    /// </summary>
    /// <returns>
    /// CSVデータの「,」で分割した項目。
    /// </returns>
    /// <param name='text'>
    /// CSVデータ。
    /// </param>
    public static string[,] Analyze(string text)
    {
        string[,] ret = null;
        try
        {
            TextFieldParser parser = new TextFieldParser(new StringReader(text));
            parser.Delimiters = new string[] { "," };
            parser.HasFieldsEnclosedInQuotes = true;
            parser.TrimWhiteSpace = false;
            parser.CommentTokens = CommentTokens;

            List<string[]> fields = new List<string[]>();
            int maxFieldCount = 0;
            while (!parser.EndOfData)
            {
                string[] line = parser.ReadFields();
                fields.Add(line);
                maxFieldCount = Math.Max(maxFieldCount, line.Length);
            }
            int lineCount = fields.Count;

            // The grid is sized by the longest row, so shorter rows keep null in their trailing
            // cells. For example, rows "a,b,c" and "d" give a 2 x 3 grid where [1,1] and [1,2] are
            // null.
            ret = new string[lineCount, maxFieldCount]; // [row, column]の並びになる。
            for (int line = 0; line < lineCount; line++)
            {
                for (int column = 0; column < fields[line].Length; column++)
                {
                    ret[line, column] = fields[line][column];
                }
            }
        }
        catch (Exception err)
        {
            // Any parse failure, such as a field with an unclosed quote, yields null rather than a
            // partial grid, so callers must check the result.
            ret = null;
            DebugTool.LogError("CsvReader#Analyze fail e=" + err);
        }
        return ret;
    }

    /// <summary>
    /// CSVデータの「,」で分割した項目を取得する。
    /// </summary>
    /// <returns>
    /// CSVデータの「,」で分割した項目。
    /// </returns>
    /// <param name='asset'>
    /// CSVデータ。
    /// </param>
    public static string[,] Analyze(UnityEngine.TextAsset asset)
    {
        string text = Utility.EraseUtfBom(asset.text);
        return Analyze(text);
    }

    /// <summary>
    /// CSVデータをResourcesフォルダから読み込んで、「,」で分割した項目を取得する。
    /// </summary>
    /// <returns>
    /// CSVデータの「,」で分割した項目。
    /// </returns>
    /// <param name='path'>
    /// CSVデータのPath。
    /// </param>
    public static string[,] AnalyzeFromResource(string path)
    {
        // Only Analyze(string) catches exceptions: if no TextAsset exists at the path, asset is
        // null and reading asset.text throws to the caller.
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load(path) as UnityEngine.TextAsset;
        string text = Utility.EraseUtfBom(asset.text);
        return Analyze(text);
    }

    /// <summary>
    /// 一行丸々空かどうか
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="line">Line.</param>
    public static bool IsEmptyLine(string[,] data, int line)
    {
        // Returns true when every cell of the row is null or empty, which includes the null
        // padding Analyze adds to short rows; line must be below data.GetLength(0).
        for (int column = 0, max = data.GetLength(1); column < max; ++column)
        {
            if (!string.IsNullOrEmpty(data[line, column]))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// データをデバッグ出力する。
    /// </summary>
    public static void DumpLog(string[,] data)
    {
        DebugTool.Log("===== START =========================");
        DebugTool.Log("data = " + data);
        if (data != null)
        {
            int lineMax = data.GetLength(0);    //  行　
            int columnMax = data.GetLength(1);  //  列　

            DebugTool.Log("size " + columnMax + " x " + lineMax);

            // キャプション
            string tmpl = "          ";
            string stringForDumpLog = string.Empty;
            {
                string caption = string.Empty;
                // Column -1 stands for the leading row-number column. Each header cell is padded
                // with spaces and cut to exactly the 10 characters of tmpl, so "(3)" becomes "(3)"
                // plus seven spaces.
                for (int column = -1; column < columnMax; column++)
                {
                    caption = (column < 0) ? "(line)" : "(" + column + ")";
                    caption = (caption + tmpl).Substring(0, tmpl.Length);
                    stringForDumpLog += caption + "  ";
                }
            }

            for (int line = 0; line < lineMax; line++)
            {
                // The header line is repeated before rows 0, 10, 20 and so on.
                if (line % 10 == 0)
                {
                    DebugTool.Log(stringForDumpLog);
                }

                string str = string.Empty;
                string caption = string.Empty;
                for (int column = -1; column < columnMax; column++)
                {
                    caption =
                        (column < 0) ? string.Empty + line :
                        (data[line, column] == null) ? "(null)" : '"' + data[line, column] + '"';
                    // Cells are padded up to 10 characters but, unlike header cells, never cut, so
                    // a long quoted value widens its column on that row.
                    if (caption.Length < tmpl.Length)
                    {
                        caption = (caption + tmpl).Substring(0, tmpl.Length);
                    }
                    str += caption + "  ";
                }
                DebugTool.Log(str);
            }
        }
        DebugTool.Log("====== END ========================");
    }
}
