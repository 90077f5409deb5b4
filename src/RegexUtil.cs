/*
 * Cleans user-entered strings for display and nicknames.
 */
using System.Text.RegularExpressions;

public class RegexUtil {

  /// ニックネームの最大文字数
  public static readonly int NickNameLength = 10;

  /// 絵文字、入力装飾を文字を除外した上で最大文字数までを切り取る
  public static string GetCorrectionNickName(string str)
  {
    // Removes surrogate code units, so characters outside the basic plane such as most emoji, any
    // <...> tag, whitespace and asterisks, then cuts to NickNameLength UTF-16 units; for example
    // "<b>Ab c*</b>" becomes "Abc".
    str = Regex.Replace(str, @"\p{Cs}|\<.+?\>|[\s*]", "");
    if (str.Length > NickNameLength) {
        str = str.Remove(NickNameLength);
    }
    return str;
  }

  /// 入力装飾文字を除外する
  public static string GetCorrectionRichText(string str)
  {
    str = Regex.Replace(str, @"\<.+?\>", "");
    return str;
  }
}
