/*
 * Converts between one line of comma-separated text and a string array, in both directions.
 * CsvToStringArray walks the text with two indices, q at the start of a cell and p at its end,
 * collecting cells in an ArrayList until the text ends or a newline is met, then copies them to
 * the output array. StringArrayToCsv quotes every element, doubles inner quotes and joins them
 * with commas. Both methods catch any exception and return -1 instead of throwing.
 */
using System;
using System.Collections;

namespace NixieKit
{
    class SubFunction
    {
        //////////////////////////////////////////////////////////////////////////////
        //////  分析対象文字列・オブジェクト名称要素数指定・出力配列指定 /////////////////
        //戻り値：
        // エラーステータス
        //引数：
        // 文字列、オブジェクト名称要素数指定配列、出力配列
        //内容：
        // 上記の指定時文字列を渡すと、Csv通りに区切った配列を返す。
        // カンマ区切りのcsv、もしくはExcelでタブ区切りをコピー＆貼り付けすること
        // で得られた文字列を想定して作成したメソッド
        public static int CsvToStringArray(
            string p_csvText,           //CSVテキスト
            out string[] o_csv_data,    //抜き出し結果を保持する配列
            out int o_data_num )        //抜き出し項目数
        {
            int ret = 0;                    // 正常時の戻り値
            int length;
            int p;                        //文字列位置を保持するための変数
            // q is where the current cell starts, after leading blanks; p ends up at the comma or
            // newline that closes the cell, or at length.
            int q = 0;                        //文字列抜き出し長を保持するための変数
            string s = "";                    //区切られた結果
            ArrayList al = new ArrayList();   //区切られた結果を保持する入れ物

            //結果に影響があることも考えられるので、お約束としてメソッドの
            //最初に用いる変数等の初期化を行っている部分。
            o_csv_data = null;
            o_data_num = 0;

            try
            {
                //カンマ区切りcsv、もしくはExcelでタブ区切りをコピー＆貼り付け
                //した文字列を渡した場合において、文字列の最後に改行コードが
                //入ってしまうものを除くための処理。これを除かないと、配列には
                //空欄ができてしまう。今回は行の配列を作りたいので改行文字を
                //除く必要がある。
                p_csvText = p_csvText.Trim('\r', '\n');
                //着目点位置情報を保持する
                length = p_csvText.Length;

                //繰り返しのプログラミング

                // while("条件がtrueの間")や"for(;条件;)"を用いた方法とちがって
                // ｢無限ループ｣を作りこんでいるので注意
                while (true)
                {
                    //スペースとタブは読み飛ばす
                    while (q < length && (p_csvText[q] == ' ' || p_csvText[q] == '\t'))
                    {
                        // Because tabs are skipped here as padding, only ',' and '\n' end a cell,
                        // so tab-separated text stays in one cell.
                        q++;  //次の文字を見るためにインクリメント
                    }

                    //"地点で存在文字列へのポインタが文字列の文字数よりも小さい、かつ
                    //着目位置地点の文字が34(ASCIIコードでのdouble quote)ならば
                    //リッチテキストのブロックとみなす。
                    if (q < length && p_csvText[q] == '"')
                    {
                        //判定のため着目点の位置情報を格納
                        p = q;
                        // This loop finds the closing quote, skipping doubled quotes. For "a""b"
                        // the search hits index 2, sees another quote at 3 and moves past it, then
                        // finds index 5 at the end and stops.
                        while (true)
                        {
                            //リッチテキストブロック開始判断部分を再度処理しないようにする。
                            p++;

                            //次に見つかるdouble quoteの位置を保持する
                            p = p_csvText.IndexOf('"', p);

                            //Exception処理
                            //リッチテキストブロックが終わる前に文字列が終わった場合。
                            if (p < 0)
                            {
                                // Raised when a quoted cell never closes; the catch below turns it
                                // into -1, with the outputs still null and 0.
                                throw new ApplicationException("\"が不正");
                            }

                            //着目しているdouble quoteが文字列の最後の場合。もしくは
                            //着目している位置から次の文字がdouble quoteでない場合。
                            //リッチテキスト内部のdouble quote判定
                            if (p + 1 == length || p_csvText[p + 1] != '"')
                            {
                                // p rests on the closing quote. Any text after it, before the next
                                // comma or newline, is scanned past and not kept.
                                break;  //無限ループを抜ける
                            }

                            //Excelなどで囲まれる文字列の値にdouble quoteが入っている場合
                            //double quote二個で表現されるので、一つを受け流す。
                            //なので次のdouble quote判定では進んでいる距離だけ検索する
                            //位置地点をインクリメントする必要がある。
                            p += 1;
                        }

                        //リッチテキストブロック部分の抜き出し
                        s = p_csvText.Substring(q, p - q + 1);

                        //リッチテキストブロックを囲っているdouble quoteを除く。
                        s = s.Substring(1, s.Length - 2);
                        //リッチテキストブロックにdouble quote含まれている場合、
                        //double quoteを二個使って表現されているので、一つにする。
                        s = s.Replace("\"\"", "\"");

                        //閉じのdouble quoteを飛ばす
                        p += 1;

                        //cellの区切りコンマをさがすー。
                        for (; p < length && p_csvText[p] != ',' && p_csvText[p] != '\n'; p++)
                        {
                        }
                    }
                    //リッチテキストブロック開始ではなかった場合の処理
                    else
                    {
                        // An unquoted cell runs from q up to, but not including, the first ',' or
                        // '\n'.
                        p = q;
                        //cellの区切りコンマをさがすー。
                        for (; p < length && p_csvText[p] != ',' && p_csvText[p] != '\n'; p++)
                        {
                        }
                        // The length is p - q because p sits on the delimiter. For "ab ,c" the
                        // first cell is "ab " and TrimEnd makes it "ab".
                        s = p_csvText.Substring(q, p - q);
                        //末尾部分の空白を除く
                        s = s.TrimEnd();
                    }

                    //入れ物となるArrayListに要素(今回は文字列)の追加
                    al.Add(s);

                    //次の文字がなく(配列上ではlengthを参照したらエラーを吐く)、
                    //着目位置の文字が行の区切りの場合の条件
                    if (p >= length || p_csvText[p] == '\n')
                    {
                        //無駄に確保された容量を詰める
                        al.TrimToSize();

                        //無限ループの脱出
                        break;
                    }

                    //次のcellの先頭位置情報の格納
                    q = p + 1;
                }

                //cell数のわからないArrayListから返却用に変えるための処理
                o_data_num = al.Count;
                // Each pass adds one cell, so the count is at least 1. Empty text gives one empty
                // string, and "a," gives "a" and "".
                o_csv_data = new string[o_data_num];

                //ArrayListから返却用にコピー
                for (int i = 0; i < o_data_num; i++)
                {
                    o_csv_data[i] = (string)al[i];
                }
            }
            catch
            {
                // Catches a null input, which fails at Trim, and an unclosed quote.
                ret = -1;
            }

            return (ret);
        }


        //////////////////////////////////////////////////////////////////////////////
        //////  対象配列指定   /////////////////
        //戻り値：
        // エラーステータス
        //引数：
        // 出力文字列
        //内容：
        // 上記の指定時対象配列を渡すと、CSV、TSV等に用いられる規準にしたて
        // 出力。
        public static int StringArrayToCsv(
            string[] p_csv_data,    //CSVデータ配列
            out string   o_csvText  //CSV保持用テキスト
            )
        {
            int ret = 0;        // 正常時の戻り値
            int length;         // p_csv_dataの要素数
            int i;              // ループカウンタ用
            string ex_s = "";   // 加工に使うための一時保存用文字列

            // おまじないみたいなもの
            o_csvText = "";

            // もしonull等が帰ってきた場合。
            // NullPointerException的なエラーを吐く可能性はあるので、
            // 一応ここでチェックもしている。

            try
            {
                // A null array throws here. It is caught, so the result is -1 with empty text.
                length = p_csv_data.Length;

                for (i = 0; i < length; i++)
                {
                    // A null element throws at Replace below, and o_csvText keeps the text built
                    // so far.
                    ex_s = p_csv_data[i];
                    // CSVに出力するためには
                    // Double Quoteが含まれているケースに対応する必要がある
                    // 今回ここでは、各文字を囲むことにより、そこに含まれている
                    // カンマなどを特別な意味の文字として扱う処理を行っている
                    ex_s = ex_s.Replace("\"", "\"\"");

                    // 最初の１回以外はカンマを付加して連結する
                    if (i > 0)
                    {
                        // The comma goes in before every element but the first, so no comma
                        // trails. An empty array returns 0 and "".
                        o_csvText = o_csvText + ",";
                    }

                    // Every element is quoted, even without commas. {"a", "b\"c"} gives
                    // "a","b""c", which CsvToStringArray reads back as the same two cells.
                    ex_s = "\"" + ex_s + "\"";
                    o_csvText = o_csvText + ex_s;
                }
            }
            catch
            {
                ret = -1;
            }
        return( ret );
        }


    }
}
