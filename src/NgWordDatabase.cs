/*
 * Loads the "ng_words" table and mirrors its rows into NgWordList. FindNgWord scans that list with
 * a culture-aware substring search. CheckWord is separate: it runs text through four cleaning
 * steps in a fixed order and reports whether the result differs from the input. The steps are
 * symbol removal, rich-text tag stripping, space removal and removal of multi-character text
 * elements. CheckWord does not consult NgWordList. Each step returns a StringInformation pairing
 * the converted string with whether that step changed it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using MasterData;

/// <summary>
/// ＮＧワードデータベース
/// </summary>
public class NgWordDatabase : Database<MasterData.NgWord>
{
    /// <summary>
    /// 文字列加工情報構造体
    /// </summary>
    public class StringInformation
    {
        /// <summary>
        /// Result of one cleaning step; the properties can only be set here because their setters
        /// are private.
        /// </summary>
        public StringInformation(string str, bool isChange)
        {
            ConvertString = str;
            IsChange = isChange;
        }

        public string ConvertString { get; private set; }

        public bool IsChange { get; private set; }
    }


	/// <summary> データベースの名前 </summary>
	public static readonly string Name = "ng_words";

    /// <summary> Ngワードのリスト </summary>
    private static List<MasterData.NgWord> NgWordList = new List<MasterData.NgWord>();

	//-------------------------------------------------------------------
    /// <summary>
    /// 初期化
    /// </summary>
    public static void Initialize()
    {
        // Clears the list before refilling it, so calling Initialize again does not duplicate
        // entries.
        Database<MasterData.NgWord>.InitializeCommon(NgWordDatabase.Name);

        if (NgWordList.Count > 0)
        {
            NgWordList.Clear();
        }
        foreach (MasterData.NgWord n in NgWordDatabase.AllList.Values)
        {
            NgWordList.Add(n);
        }
    }

    /// <summary>
    /// リストに登録されたNgワードデータを取得する
    /// </summary>
    public static List<MasterData.NgWord> GetAllNgWordData()
    {
        // Returns the shared list itself, so changes made by a caller also affect FindNgWord.
        return NgWordList;
    }

    /// <summary>
    /// 渡された文字列にNgワードの文字列が含まれているか
    /// </summary>
    public static bool FindNgWord(string word)
    {
        bool isFind = false;

        // Uses the current culture, so matching can vary with the device's culture settings.
        CompareInfo compareInfo = CultureInfo.CurrentCulture.CompareInfo;

		for ( int i = 0; i < NgWordList.Count; ++i )
		{
			// Substring search ignoring case, full/half width and hiragana/katakana: for example
			// full-width "ＡＢＣ" matches "abc". The first hit ends the search; an empty list gives
			// false.
			int index = compareInfo.IndexOf(word, NgWordList[i].Word(), CompareOptions.IgnoreWidth | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreCase);
			if(index >= 0)
			{
                isFind = true;
                break;
			}
		}

        return isFind;
    }

    /// <summary>
    /// 指定の文字列内にNGワードがあるか返却する
    /// </summary>
    /// <param name="text"></param>
    public static bool CheckWord(string text)
    {
        // The untouched input, compared with the fully processed text at the end.
        string befor_word = text;

        // 禁則文字(一部の全角記号)が含まれているかチェックして加工
        NgWordDatabase.StringInformation illegal_info = TrimingIllegalSymbol(text);
        text = illegal_info.ConvertString;

        // リッチテキストが含まれているかチェックして加工
        NgWordDatabase.StringInformation rich_info = FindRichTextTag(text);
        text = rich_info.ConvertString;

        //---------------------------------------------------
        // 文字列トリミングを処理
        // 半角、全角スペース、タブを削除する
        //---------------------------------------------------
        NgWordDatabase.StringInformation trimming_info = TrimmingSpace(text);
        text = trimming_info.ConvertString;


        //---------------------------------------------------
        // サロゲートペアチェック
        //---------------------------------------------------
        NgWordDatabase.StringInformation processed_trimming = TrimmingSurrogateString(text);
        text = processed_trimming.ConvertString;

        // True when any step removed something. For example "a b" becomes "ab" and yields true,
        // while "abc" yields false.
        return (befor_word != text);
    }

    /// <summary>
    /// 禁則文字(プログラム上で変換しきれない記号)の除去
    /// </summary>
    /// <param name="text"></param>
    public static StringInformation TrimingIllegalSymbol(string text)
    {
        // 全角英字
        string zenkaku = "ａ-ｚＡ-Ｚ";
        // 半角英字
        string hankaku = "a-zA-Z";
        // 数字
        string suuji = @"\d";
        // 漢字
        string kanji = @"\p{IsCJKUnifiedIdeographs}\p{IsCJKCompatibilityIdeographs}\p{IsCJKUnifiedIdeographsExtensionA}";
        // ひらがな
        string hiragana = @"\p{IsHiragana}";
        // カタカナ
        string katakana = @"\p{IsKatakana}\u31F0-\u31FF\u3099-\u309C\uFF65-\uFF9F";

        // The negated class deletes every run of characters that are not digits, half- or
        // full-width Latin letters, hiragana, katakana or CJK ideographs; "abc!?" becomes "abc".
        // Because CheckWord runs this first, spaces, tabs and the < / > characters are already
        // gone before the later steps look for them.
        string removedSymbol = Regex.Replace(text, @"[^" + suuji + zenkaku + hankaku + hiragana + kanji + katakana + @"]+", @"");

        bool is_change = (text != removedSymbol);

        NgWordDatabase.StringInformation result = new StringInformation(removedSymbol, is_change);

        return result;
    }

    /// <summary>
    /// 文字列にRichTextの終了部⇒</BB>が含まれているかFind
    /// </summary>
    public static StringInformation FindRichTextTag(string word)
    {
        bool isFind = false;

        // Acts only when a '<' appears together with "</" or "/>". It then removes every '<', '/'
        // and '>' but leaves tag names, so "<b>x</b>" becomes "bxb".
        if(word.IndexOf("<") != -1)
        {
            if(word.IndexOf("</") != -1
            || word.IndexOf("/>") != -1)
            {
                word = word.Replace("<", string.Empty);
                word = word.Replace("/", string.Empty);
                word = word.Replace(">", string.Empty);

                isFind = true;
            }
        }
        NgWordDatabase.StringInformation result = new StringInformation(word, isFind);
        return result;
    }

    /// <summary>
    /// スペースのトリミング処理
    /// </summary>
    public static StringInformation TrimmingSpace(string word)
    {
        bool is_change = false;

        //---------------------------------------------------
        // 半角
        //---------------------------------------------------
        if (word.IndexOf(" ") != -1)
        {
            word = word.Replace(" ", string.Empty);
            is_change = true;
        }

        //---------------------------------------------------
        // 全角
        //---------------------------------------------------
        if (word.IndexOf("　") != -1)
        {
            word = word.Replace("　", string.Empty);
            is_change = true;
        }

        //---------------------------------------------------
        // タブ
        //---------------------------------------------------
        if (word.IndexOf("\t") != -1)
        {
            word = word.Replace("\t", string.Empty);
            is_change = true;
        }

        NgWordDatabase.StringInformation result = new StringInformation(word, is_change);

        return result;
    }
    /// <summary>
    /// サロゲートペアチェック
    /// </summary>
    public static StringInformation TrimmingSurrogateString(string word)
    {
        bool is_change = false;

        string new_word = string.Empty;
        // Null or empty input yields an empty string with is_change false.
        if (!string.IsNullOrEmpty(word))
        {
            TextElementEnumerator ee = StringInfo.GetTextElementEnumerator(word);

            while (ee.MoveNext())
            {
                string textElement = ee.GetTextElement();
                // Single-char text elements are kept. Any longer element, such as a surrogate pair
                // or a base letter with combining marks, is dropped and marks the string as
                // changed.
                if (textElement.Length == 1)
                {
                    new_word += textElement;
                }
                else
                {
                    char[] c = textElement.ToCharArray();
                    // After a dropped element that starts with a surrogate, the next three text
                    // elements are discarded as well, whatever they are. For example an emoji
                    // followed by "abcd" leaves only "d".
                    if (char.IsSurrogate(c[0]))
                    {
                        // サロゲートペアで起こりうる４文字目まで文字を読み進める
                        for (int i = 0; i < 3; i++)
                        {
                            ee.MoveNext();
                        }
                    }
                    is_change = true;
                }
            }
        }

        NgWordDatabase.StringInformation result = new StringInformation(new_word, is_change);

        return result;
    }
}
