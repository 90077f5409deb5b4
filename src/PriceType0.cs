/// <summary>
/// ショップの価格の種類
/// </summary>
public enum PriceType0
{
	Free = 0,	// 購入済み等で無料
}
