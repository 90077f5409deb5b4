/*
 * Maps a digit from 0 to 9 to a number sprite in one of nine visual styles. Each style has a
 * ten-entry table of sprite names indexed by the digit. The sprite is fetched from the
 * AtlasDataManager's TextNumber category under the name from that table. GetSpriteTextNumber picks
 * the per-style getter by SpriteTextCategory, and each getter returns null when the digit lies
 * beyond its table.
 */
using UnityEngine;

public class TextNumberController 
{
    /// <summary>
    /// Table for the White category; entry i is the sprite name for digit i.
    /// </summary>
    private readonly string[] TextNumberTexts = 
    {
       "text_number_default_00",
       "text_number_default_01",          
       "text_number_default_02",        
       "text_number_default_03",          
       "text_number_default_04",
       "text_number_default_05",
       "text_number_default_06",
       "text_number_default_07",
       "text_number_default_08",
       "text_number_default_09"
    };

    /// <summary>
    /// Table for the Blue category, indexed the same way; its names carry no zero padding.
    /// </summary>
    private readonly string[] TextNumberBlueTexts =
    {
        "text_number_B0",
        "text_number_B1",
        "text_number_B2",
        "text_number_B3",
        "text_number_B4",
        "text_number_B5",
        "text_number_B6",
        "text_number_B7",
        "text_number_B8",
        "text_number_B9",
    };

    /// <summary>
    /// Table for the Exp category.
    /// </summary>
    private readonly string[] TextNumberExpTexts =
    {
        "text_number_ex_00",
        "text_number_ex_01",
        "text_number_ex_02",
        "text_number_ex_03",
        "text_number_ex_04",
        "text_number_ex_05",
        "text_number_ex_06",
        "text_number_ex_07",
        "text_number_ex_08",
        "text_number_ex_09"
    };

    /// <summary>
    /// Table for the Score category.
    /// </summary>
    private readonly string[] TextNumberScoreTexts =
    {
        "text_number_score_00",
        "text_number_score_01",
        "text_number_score_02",        
        "text_number_score_03",
        "text_number_score_04",
        "text_number_score_05",
        "text_number_score_06",
        "text_number_score_07",
        "text_number_score_08",
        "text_number_score_09"
    };

    /// <summary>
    /// Table for the Shop category.
    /// </summary>
    private readonly string[] TextNumberShopTexts =
    {
        "text_number_shop_00",
        "text_number_shop_01",
        "text_number_shop_02",
        "text_number_shop_03",
        "text_number_shop_04",
        "text_number_shop_05",
        "text_number_shop_06",
        "text_number_shop_07",
        "text_number_shop_08",
        "text_number_shop_09"
    };

    /// <summary>
    /// Table for the YMoney category.
    /// </summary>
    private readonly string[] TextNumberYMoneyTexts =
    {
        "text_number_ymoney_00",
        "text_number_ymoney_01",
        "text_number_ymoney_02",
        "text_number_ymoney_03",
        "text_number_ymoney_04",
        "text_number_ymoney_05",
        "text_number_ymoney_06",
        "text_number_ymoney_07",
        "text_number_ymoney_08",
        "text_number_ymoney_09"
    };

    /// <summary>
    /// Table for the Rowdy category.
    /// </summary>
    private readonly string[] TextNumberRowdyTexts =
    {
        "text_number_Rowdy_00",
        "text_number_Rowdy_01",
        "text_number_Rowdy_02",
        "text_number_Rowdy_03",
        "text_number_Rowdy_04",
        "text_number_Rowdy_05",
        "text_number_Rowdy_06",
        "text_number_Rowdy_07",
        "text_number_Rowdy_08",
        "text_number_Rowdy_09"
    };

    /// <summary>
    /// Table for the Page category, read by GetSpriteTextNumberPage.
    /// </summary>
    private readonly string[] TextNumberPageTexts =
    {
        "text_number_Kurokane_00",
        "text_number_Kurokane_01",
        "text_number_Kurokane_02",
        "text_number_Kurokane_03",
        "text_number_Kurokane_04",
        "text_number_Kurokane_05",
        "text_number_Kurokane_06",
        "text_number_Kurokane_07",
        "text_number_Kurokane_08",
        "text_number_Kurokane_09"
    };

    /// <summary>
    /// Table for the LiveResultScore category, read by GetSpriteTextNumberLiveResultScore.
    /// </summary>
    private readonly string[] TextNumberLiveResultScoreTexts =
    {
        "text_number_Yuruka_00",
        "text_number_Yuruka_01",
        "text_number_Yuruka_02",
        "text_number_Yuruka_03",
        "text_number_Yuruka_04",
        "text_number_Yuruka_05",
        "text_number_Yuruka_06",
        "text_number_Yuruka_07",
        "text_number_Yuruka_08",
        "text_number_Yuruka_09"
    };

    /// <summary>
    /// Returns a sprite or null. Null comes from a category without a case or from a digit past the
    /// table, so callers should check before assigning.
    /// </summary>
    public Sprite GetSpriteTextNumber(SpriteTextCategory category, int num)
    {
        // Each case hands off to the getter of the same name. A value such as 42 returns null, so
        // callers pass one digit at a time, e.g. 4 then 2.
        switch (category)
        {
            case SpriteTextCategory.White: return GetSpriteTextNumberWhite(num);
            case SpriteTextCategory.Blue: return GetSpriteTextNumberBlue(num);
            case SpriteTextCategory.Exp: return GetSpriteTextNumberExp(num);
            case SpriteTextCategory.Score: return GetSpriteTextNumberScore(num);
            case SpriteTextCategory.Shop: return GetSpriteTextNumberShop(num);
            case SpriteTextCategory.YMoney: return GetSpriteTextNumberYMoney(num);
            case SpriteTextCategory.Rowdy: return GetSpriteTextNumberRowdy(num);
            case SpriteTextCategory.Page: return GetSpriteTextNumberPage(num);
            case SpriteTextCategory.LiveResultScore: return GetSpriteTextNumberLiveResultScore(num);
        }

        // Reached for any category without a case above.
        return null;
    }

    public Sprite GetSpriteTextNumberWhite(int num)
    {
        // Guards against reading past the ten names: num 10 or more returns null.
        if (TextNumberTexts.Length <= num)
            return null;
        
        // Example: num 7 looks up the eighth name in TextNumberTexts.
        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberTexts[num]);
    }
        
    public Sprite GetSpriteTextNumberBlue(int num)
    {
        if (TextNumberBlueTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberBlueTexts[num]);
    }

    /// <summary>
    /// Each getter from here on repeats the White getter's check and lookup against its own table.
    /// Adding a style therefore means adding a table, a getter and a case in the switch.
    /// </summary>
    public Sprite GetSpriteTextNumberExp(int num)
    {
        if (TextNumberExpTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberExpTexts[num]);
    }

    public Sprite GetSpriteTextNumberScore(int num)
    {
        if (TextNumberScoreTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberScoreTexts[num]);
    }

    public Sprite GetSpriteTextNumberShop(int num)
    {
        if (TextNumberShopTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberShopTexts[num]);
    }

    public Sprite GetSpriteTextNumberYMoney(int num)
    {
        if (TextNumberYMoneyTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberYMoneyTexts[num]);
    }

    public Sprite GetSpriteTextNumberRowdy(int num)
    {
        if (TextNumberRowdyTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberRowdyTexts[num]);
    }

    public Sprite GetSpriteTextNumberPage(int num)
    {
        if (TextNumberPageTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberPageTexts[num]);
    }

    public Sprite GetSpriteTextNumberLiveResultScore(int num)
    {
        if (TextNumberLiveResultScoreTexts.Length <= num)
            return null;

        return Singleton<AtlasDataManager>.Instance.GetSprite(AtlasDataManager.Category.TextNumber, TextNumberLiveResultScoreTexts[num]);
    }
}
